/*
 * Builds the mapping configuration and one mapper when Autofac loads the module, then registers
 * that mapper as IMapper for the whole container to share.
 */
using Autofac;
using AutoMapper;

namespace ThreatProtectionService.Configuration
{
    public class AutoMapperModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            var config = AutoMapperConfiguration.GetConfiguration();

            var mapper = config.CreateMapper();

            // The lambda returns the mapper captured above, so every resolve gets the same object.
            builder.Register(x => mapper)
                .As<IMapper>()
                .SingleInstance();
        }
    }
}
