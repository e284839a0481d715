// Stand-in for the AutoMapper.Extensions.EnumMapping package, which no registry serves here.
using System;
using System.Linq;

namespace AutoMapper.Extensions.EnumMapping
{
    public static class EnumMappingExpressionExtensions
    {
        /// <summary>
        /// Makes AssertConfigurationIsValid fail where an enum-to-enum map has a source value that the
        /// destination enum does not define (enums are mapped by value).
        /// </summary>
        public static void EnableEnumMappingValidation(this IMapperConfigurationExpression configuration)
        {
            configuration.Advanced.Validator(context =>
            {
                var source = context.Types.SourceType;
                var destination = context.Types.DestinationType;
                if (!source.IsEnum || !destination.IsEnum)
                    return;

                var destinationType = Enum.GetUnderlyingType(destination);
                var unmatched = Enum.GetValues(source).Cast<object>()
                    .Where(value => !Enum.IsDefined(destination, Convert.ChangeType(value, destinationType)))
                    .ToList();
                if (unmatched.Any())
                    throw new AutoMapperConfigurationException(
                        $"{source.Name} to {destination.Name}: no destination value for {string.Join(", ", unmatched)}");
            });
        }
    }
}
