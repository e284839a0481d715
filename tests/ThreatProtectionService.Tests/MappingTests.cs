/*
 * Checks the mapper resolved from the real container: engine reports to core models, core models
 * to IPC messages, and core models to and from stored records. Where names or value ranges differ
 * between the sides, the assertions pin the exact translation, and engine values outside a range
 * must throw AutoMapperMappingException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using AutoMapper;
using ThreatProtection.Contracts.Ipc.Models;
using ThreatProtection.Wrapper.Contracts.FileScanner;
using ThreatProtection.Wrapper.Contracts.WebMonitor;
using ThreatProtectionService.Configuration;
using ThreatProtectionService.Core.Enums;
using ThreatProtectionService.Core.Models.FileActivity;
using ThreatProtectionService.Core.Models.FileMonitor;
using ThreatProtectionService.Core.Models.FileScanner;
using ThreatProtectionService.Core.Models.WebMonitor;
using Xunit;
using Storage = ThreatProtectionService.Infrastructure.LocalDatabase.FileActivityStorage;

namespace ThreatProtectionService.Tests
{
    public class MappingTests
    {
        /// <summary>
        /// A new container for each test, since xUnit makes a class instance per test.
        /// </summary>
        private readonly IMapper _mapper = ContainerProvider.BuildContainer().Resolve<IMapper>();

        [Fact]
        public void Configuration_IsValid()
        {
            // Fails when a destination member of any configured map has no source, so a renamed
            // property on either side shows up here.
            _mapper.ConfigurationProvider.AssertConfigurationIsValid();
        }

        [Fact]
        public void ScannerReports_MapToModels()
        {
            // Engine ints 0 to 5 map in order onto Clean through Error; 6 names no status and must
            // throw rather than yield an unnamed enum value.
            Assert.Equal(
                new[] { ScanStatus.Clean, ScanStatus.Malware, ScanStatus.Undetected, ScanStatus.Timeout, ScanStatus.Excluded, ScanStatus.Error },
                Enumerable.Range(0, 6).Select(status => _mapper.Map<ScanResult>(new WrapperScanResponse { Status = status }).Status).ToArray());
            Assert.Throws<AutoMapperMappingException>(() => _mapper.Map<ScanResult>(new WrapperScanResponse { Status = 6 }));

            // The message id is translated, not copied: 322371590 from the engine comes out as 6.
            Assert.Equal(6, _mapper.Map<ScanDetails>(new WrapperScanDetails { UserMessageId = 322371590 }).UserMessageId);

            // The extension lists sit one level down in HashProtectionCloud and the names differ
            // from the model's, so this exercises each member map.
            var configuration = _mapper.Map<ScannerConfiguration>(new WrapperScannerConfiguration
            {
                HashProtectionCloud = new HashProtectionCloud
                {
                    Pe_extensions = new List<string> { ".exe" },
                    Non_Pe_extensions = new List<string> { ".pdf" }
                },
                Sizelimit = 1000,
                Threshold_low = 10,
                Threshold_high = 90
            });
            Assert.Equal(new[] { ".exe" }, configuration.PortableExecutableExtensions);
            Assert.Equal(new[] { ".pdf" }, configuration.OtherExtensions);
            Assert.Equal(new long[] { 1000, 10, 90 },
                new[] { configuration.SizeLimit, configuration.ThresholdLow, configuration.ThresholdHigh });
        }

        [Fact]
        public void WebMonitorReports_MapToModels()
        {
            // Engine filter states run one above the enum's: 3 must give Blacklist, which is 2.
            // Timestamp counts Unix seconds, so 0 gives the epoch.
            var referrer = _mapper.Map<Referrer>(new WrapperReferrer { Timestamp = 0, Referer = "example", FilterState = 3, RefererId = 7 });
            Assert.Equal(new DateTimeOffset(1970, 1, 1, 0, 0, 0, TimeSpan.Zero), referrer.Timestamp);
            Assert.Equal("example", referrer.ReferrerName);
            Assert.Equal(ReferrerFilterState.Blacklist, referrer.FilterState);
            Assert.Equal(7, referrer.ReferrerId);
            // State 0 lies below the engine's 1 to 3 range and must throw.
            Assert.Throws<AutoMapperMappingException>(() => _mapper.Map<Referrer>(new WrapperReferrer { FilterState = 0 }));

            // 60 must give one minute, which pins the unit as seconds.
            var urlInfo = _mapper.Map<UrlInfo>(new WrapperUrlInfo { FilterState = 2, Timestamp = 60 });
            Assert.Equal(ReferrerFilterState.Whitelist, urlInfo.FilterState);
            Assert.Equal(new DateTimeOffset(1970, 1, 1, 0, 1, 0, TimeSpan.Zero), urlInfo.Timestamp);
            Assert.Throws<AutoMapperMappingException>(() => _mapper.Map<UrlInfo>(new WrapperUrlInfo { FilterState = 0 }));

            var states = new[] { ReferrerFilterState.Standard, ReferrerFilterState.Whitelist, ReferrerFilterState.Blacklist };
            // Going back adds one: Standard, Whitelist, Blacklist give 1, 2, 3, and the static
            // converter reverses that.
            Assert.Equal(new[] { 1, 2, 3 }, states.Select(state => _mapper.Map<int>(state)).ToArray());
            Assert.Equal(states, new[] { 1, 2, 3 }.Select(AutoMapperConfiguration.MapFromLibmanglerUserFilterState).ToArray());
        }

        [Fact]
        public void Models_MapToMessagesAndStoredRecords()
        {
            var details = new ScanDetails { UserMessageId = 6, UserMessage = "blocked" };
            // Message and MessageId differ from the model's names, so this checks the pairing.
            var message = _mapper.Map<ScanDetailsDto>(details);
            Assert.Equal("blocked", message.Message);
            Assert.Equal(6, message.MessageId);
            Assert.Equal("file.exe", _mapper.Map<FileActivityEventDto>(new FileProtectionEvent { FilePath = "file.exe" }).Name);
            var id = Guid.NewGuid();
            Assert.Equal(id.ToString(), _mapper.Map<FileInScanDto>(new FileInScanInfo { Id = id }).Id);

            Assert.Equal(FilterStateDto.Whitelist, _mapper.Map<FilterStateDto>(ReferrerFilterState.Whitelist));
            Assert.Equal(ReferrerFilterState.Blacklist, _mapper.Map<ReferrerFilterState>(FilterStateDto.Blacklist));
            // Compares names, so each ScanStatus must reach the IPC value of the same name,
            // whatever the numbers.
            foreach (ScanStatus status in Enum.GetValues(typeof(ScanStatus)))
                Assert.Equal(status.ToString(), _mapper.Map<ScanStatusDto>(status).ToString());

            var storedDetails = _mapper.Map<ScanDetails>(_mapper.Map<Storage.ScanDetailsDto>(details));
            Assert.Equal(new object[] { 6, "blocked" }, new object[] { storedDetails.UserMessageId, storedDetails.UserMessage });
            var result = new ScanResult { Status = ScanStatus.Malware };
            Assert.Equal(ScanStatus.Malware, _mapper.Map<ScanResult>(_mapper.Map<Storage.ScanResultDto>(result)).Status);

            // Mapping onto an existing record returns that record, and a null source UserMessage
            // leaves the stored text in place.
            var record = _mapper.Map(new ScanDetails { UserMessageId = 2 }, new Storage.ScanDetailsDto { UserMessage = "kept" });
            Assert.Equal("kept", record.UserMessage);
        }
    }
}
