/*
 * Builds the AutoMapper configuration that converts wrapper-layer scanner, web-monitor and
 * file-monitor data into core models, and core models to and from local storage and IPC DTOs.
 * Custom member rules rename fields, turn Unix-second timestamps into DateTimeOffset, shift
 * message ids by a fixed base, and translate integer status and filter-state codes through the
 * helper methods below. A final global rule skips every member whose source value is null. Unknown
 * integer codes make the helpers throw, so the whole Map call fails instead of producing a default
 * value.
 */
using System;
using AutoMapper;
using AutoMapper.Extensions.EnumMapping;
using ThreatProtection.Contracts.Ipc.Models;
using ThreatProtection.Wrapper.Contracts.FileMonitor;
using ThreatProtection.Wrapper.Contracts.FileScanner;
using ThreatProtection.Wrapper.Contracts.WebMonitor;
using ThreatProtectionService.Core.Enums;
using ThreatProtectionService.Core.Models.Certificate;
using ThreatProtectionService.Core.Models.FileActivity;
using ThreatProtectionService.Core.Models.FileMonitor;
using ThreatProtectionService.Core.Models.FileScanner;
using ThreatProtectionService.Core.Models.Settings;
using ThreatProtectionService.Core.Models.WebMonitor;
using ThreatProtectionService.Infrastructure.Models;
using Storage = ThreatProtectionService.Infrastructure.LocalDatabase.FileActivityStorage;
using ScanStatus = ThreatProtectionService.Core.Models.FileScanner.ScanStatus;

namespace ThreatProtectionService.Configuration
{
    public static class AutoMapperConfiguration
    {
        /// <summary>
        /// Offset that MapToInternalId subtracts from incoming user message ids; none of the maps
        /// here add it back, so storage and IPC DTOs carry the already-shifted value.
        /// </summary>
        private const int MessageIdBase = 322371584;

        public static MapperConfiguration GetConfiguration()
        {
            return new MapperConfiguration(cfg =>
            {
                // Turns on enum-map checking from the EnumMapping extension, so mismatched enum
                // members can surface when the configuration is validated rather than during
                // mapping.
                cfg.EnableEnumMappingValidation();
                // Status arrives as a raw int and goes through MapToScanStatus, so a code outside
                // 0 to 5 throws ArgumentOutOfRangeException from inside Map.
                cfg
                    .CreateMap<WrapperScanResponse, ScanResult>()
                    .ForMember(
                        dest => dest.Status,
                        opt => opt
                            .MapFrom(source => MapToScanStatus(source.Status)));

                // Each incoming id is rebased. For example, an id equal to MessageIdBase + 5
                // becomes 5.
                cfg
                    .CreateMap<WrapperScanDetails, ScanDetails>()
                    .ForMember(
                        dest => dest.UserMessageId,
                        opt => opt
                            .MapFrom(source => MapToInternalId(source.UserMessageId)));

                // Source names differ in casing and underscores from the destination, and the two
                // extension lists sit one level down under HashProtectionCloud, so each member is
                // wired by hand.
                cfg
                    .CreateMap<WrapperScannerConfiguration, ScannerConfiguration>()
                    .ForMember(
                        dest => dest.PortableExecutableExtensions,
                        opt => opt
                            .MapFrom(source => source.HashProtectionCloud.Pe_extensions))
                    .ForMember(
                        dest => dest.OtherExtensions,
                        opt => opt
                            .MapFrom(source => source.HashProtectionCloud.Non_Pe_extensions))
                    .ForMember(
                        dest => dest.SizeLimit,
                        opt => opt
                            .MapFrom(source => source.Sizelimit))
                    .ForMember(
                        dest => dest.ThresholdLow,
                        opt => opt
                            .MapFrom(source => source.Threshold_low))
                    .ForMember(
                        dest => dest.ThresholdHigh,
                        opt => opt
                            .MapFrom(source => source.Threshold_high));

                cfg
                    .CreateMap<WrapperCertification, Certification>();

                // The timestamp is read as seconds since the Unix epoch with offset zero, so a
                // value of 60 becomes one minute past the epoch. The filter state int goes through
                // MapFromLibmanglerUserFilterState and throws on anything but 1, 2 or 3.
                cfg
                    .CreateMap<WrapperReferrer, Referrer>()
                    .ForMember(
                        x => x.Timestamp,
                        opt => opt.MapFrom(source => DateTimeOffset.FromUnixTimeSeconds(source.Timestamp)))
                    .ForMember(
                        x => x.ReferrerName,
                        opt => opt.MapFrom(source => source.Referer))
                    .ForMember(
                        x => x.FilterState,
                        opt => opt.MapFrom(source => MapFromLibmanglerUserFilterState(source.FilterState)))
                    .ForMember(
                        x => x.ReferrerId,
                        opt => opt.MapFrom(source => source.RefererId));

                // This uses the same timestamp and filter-state conversion as Referrer, so both
                // types decode those fields identically.
                cfg
                    .CreateMap<WrapperUrlInfo, UrlInfo>()
                    .ForMember(
                        x => x.FilterState,
                        opt => opt.MapFrom(source => MapFromLibmanglerUserFilterState(source.FilterState)))
                    .ForMember(
                        x => x.Timestamp,
                        opt => opt.MapFrom(source => DateTimeOffset.FromUnixTimeSeconds(source.Timestamp)));

                cfg.CreateMap<WrapperReferrerInfo, ReferrerInfo>();
                cfg.CreateMap<WrapperWebCategory, WebCategory>();

                // This is the reverse direction for filter state, turning the enum back into its
                // integer code. For example, Whitelist becomes 2.
                cfg
                    .CreateMap<ReferrerFilterState, int>()
                    .ConstructUsing(x => MapToLibmanglerUserFilterState(x));

                cfg
                    .CreateMap<MonitorConfig, ShieldConfig>();

                // Core models and Storage DTOs are mapped both ways, so records can be written out
                // and read back with matching member names.
                cfg.CreateMap<FileActivityDetails, Storage.FileActivityDetailsDto>();
                cfg.CreateMap<Storage.FileActivityDetailsDto, FileActivityDetails>();

                cfg.CreateMap<Storage.ScanDetailsDto, ScanDetails>();
                cfg.CreateMap<ScanDetails, Storage.ScanDetailsDto>();

                cfg.CreateMap<Storage.ScanResultDto, ScanResult>();
                cfg.CreateMap<ScanResult, Storage.ScanResultDto>();

                cfg.CreateMap<ThreatProtectionSettingsDto, ThreatProtectionSettings>();

                cfg.CreateMap<Referrer, ReferrerDto>();
                cfg.CreateMap<UrlInfo, UrlInfoDto>();
                cfg.CreateMap<ReferrerInfo, ReferrerInfoDto>();
                cfg.CreateMap<WebCategory, UrlCategoryDto>();
                cfg.CreateMap<WebCategory, WebCategoryDto>();

                cfg.CreateMap<ReferrerFilterState, FilterStateDto>();
                cfg.CreateMap<FilterStateDto, ReferrerFilterState>();

                cfg.CreateMap<FileAction, FileActionDto>();
                cfg.CreateMap<ScanStatus, ScanStatusDto>();
                cfg.CreateMap<ScanOutcome, ScanOutcomeDto>();
                cfg.CreateMap<ThreatType, ThreatTypeDto>();
                cfg.CreateMap<FileActivityEventType, FileActivityTypeDto>();
                cfg.CreateMap<ScanResult, ScanResultDto>();

                // The DTO names differ from the model's, so Message and MessageId are wired
                // explicitly. MessageId keeps the already-rebased value.
                cfg.CreateMap<ScanDetails, ScanDetailsDto>()
                    .ForMember(
                        dest => dest.Message,
                        opt => opt
                            .MapFrom(source => source.UserMessage))
                    .ForMember(
                        dest => dest.MessageId,
                        opt => opt
                            .MapFrom(source => source.UserMessageId));

                cfg.CreateMap<FileProtectionEvent, FileActivityEventDto>()
                    .ForMember(
                        dest => dest.Name,
                        opt => opt
                            .MapFrom(source => source.FilePath));

                cfg.CreateMap<FileActivityDetails, FileActivityDetailsDto>();

                // The DTO holds the identifier as text, so it is converted with ToString.
                cfg.CreateMap<FileInScanInfo, FileInScanDto>()
                    .ForMember(
                        dest => dest.Id,
                        opt => opt
                            .MapFrom(source => source.Id.ToString()));

                // ForAllMaps applies to every map in this configuration. When a source member is
                // null, its destination member is left as it was, whether that is a default or a
                // value already present in an existing target, rather than being overwritten with
                // null.
                cfg.ForAllMaps((typeMap, mappingExpression) =>
                {
                    mappingExpression.ForAllMembers(opts =>
                    {
                        opts.Condition((src, dest, srcMember) => srcMember != null);
                    });
                });
            });
        }

        /// <summary>
        /// This subtracts the fixed base with plain int arithmetic. Ids below the base come out
        /// negative.
        /// </summary>
        private static int MapToInternalId(int messageId)
        {
            return messageId - MessageIdBase;
        }

        /// <summary>
        /// The numbering covers 0 through 5, so 3 maps to Timeout. Any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static ScanStatus MapToScanStatus(int status)
        {
            return status switch
            {
                0 => ScanStatus.Clean,
                1 => ScanStatus.Malware,
                2 => ScanStatus.Undetected,
                3 => ScanStatus.Timeout,
                4 => ScanStatus.Excluded,
                5 => ScanStatus.Error,
                _ => throw new ArgumentOutOfRangeException(nameof(status), status, null)
            };
        }

        /// <summary>
        /// These codes must stay the exact inverse of MapFromLibmanglerUserFilterState: Standard
        /// maps to 1, Whitelist to 2 and Blacklist to 3. Enum values not listed throw.
        /// </summary>
        public static int MapToLibmanglerUserFilterState(ReferrerFilterState referrerFilterState)
        {
            return referrerFilterState switch
            {
                ReferrerFilterState.Blacklist => 3,
                ReferrerFilterState.Standard => 1,
                ReferrerFilterState.Whitelist => 2,
                _ => throw new ArgumentOutOfRangeException(nameof(referrerFilterState), referrerFilterState, null)
            };
        }

        /// <summary>
        /// This is the inverse of the method above, so 3 maps back to Blacklist. Values 0, 4 and
        /// the rest throw ArgumentOutOfRangeException.
        /// </summary>
        public static ReferrerFilterState MapFromLibmanglerUserFilterState(int userFilterState)
        {
            return userFilterState switch
            {
                3 => ReferrerFilterState.Blacklist,
                1 => ReferrerFilterState.Standard,
                2 => ReferrerFilterState.Whitelist,
                _ => throw new ArgumentOutOfRangeException(nameof(userFilterState), userFilterState, null)
            };
        }
    }
}
