// Stand-in for the Autofac.Extras.NLog package, which no registry serves here.
using System.Linq;
using Autofac;
using Autofac.Core;
using Autofac.Core.Registration;
using Autofac.Core.Resolving.Pipeline;
using NLog;

namespace Autofac.Extras.NLog
{
    /// <summary>
    /// Hands each component that asks for an ILogger one named after the component's type.
    /// </summary>
    public class NLogModule : Module
    {
        protected override void AttachToComponentRegistration(IComponentRegistryBuilder componentRegistry,
            IComponentRegistration registration)
        {
            var loggerName = registration.Activator.LimitType.FullName;
            var loggerParameter = new ResolvedParameter(
                (p, c) => p.ParameterType == typeof(ILogger),
                (p, c) => LogManager.GetLogger(loggerName));

            registration.PipelineBuilding += (s, pipeline) =>
                pipeline.Use(PipelinePhase.ParameterSelection, (context, next) =>
                {
                    context.ChangeParameters(context.Parameters.Append(loggerParameter));
                    next(context);
                });
        }
    }
}
