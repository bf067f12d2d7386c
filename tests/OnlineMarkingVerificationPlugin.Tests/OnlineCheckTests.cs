/*
 * Tests the online code check against two local GIS MT servers started by StandInServers. It
 * covers the CDN service that ranks and switches hosts, and token validation at start-up. It also
 * covers how check answers map to statuses, how failing answers move the CDN to the other host,
 * and the JSON entry point in ExternalOperations. GisMtTestBase registers the online services for
 * every test, and Check resolves IOnlineCheckService from ServiceProvider, so each call goes
 * through that CDN's current host. The tests read the servers' Requests log to see what was
 * actually sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Cdn;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.External;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage.OnlineCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.Models;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Properties;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.UI;
using FrontHost;
using Newtonsoft.Json.Linq;
using StandIn.Servers;
using Xunit;

namespace OnlineMarkingVerificationPlugin.Tests
{
    /// <summary>
    /// Two stand-in GIS MT hosts. The CDN list is asked of Slow, which the list names first but
    /// which answers its health check 150 ms late, so Fast ranks first.
    /// </summary>
    public abstract class GisMtTestBase : IDisposable
    {
        protected readonly StandInServers Servers;
        protected readonly int Slow;
        protected readonly int Fast;
        protected readonly CdnService Cdn;

        /// <summary>
        /// The default periods keep a marked host out for 900000 ms and refresh the list every
        /// 3600000 ms. Neither happens within a test; CdnServiceTests passes short periods to see
        /// both.
        /// </summary>
        protected GisMtTestBase(int unavailabilityPeriod = 900000, int refreshPeriod = 3600000, bool startCdn = true)
        {
            Servers = TestHost.StartServers(2, false);
            Slow = Servers.GisMtPorts[0];
            Fast = Servers.GisMtPorts[1];
            Servers.SetHealthDelay(Slow, 150);

            // The returned CdnService is not started yet. Tests built with startCdn false can
            // therefore change settings, or use their own CDN, before any host is chosen.
            Cdn = TestHost.RegisterOnlineServices(Slow, null, unavailabilityPeriod, refreshPeriod);
            if (startCdn)
            {
                Cdn.Start();
                Cdn.GetCurrentUri(); // waits for the first load of the host list
            }
        }

        /// <summary>
        /// Finds a registry code by the start of its note; for example, Cis("allowed") matches a
        /// note beginning "allowed:". Single throws if none or several match.
        /// </summary>
        protected string Cis(string note) => Servers.Registry.Codes.Single(c => c.Note.StartsWith(note + ":")).Cis;

        /// <summary>
        /// Blocks on the task with Result and always sends the default register's serial number,
        /// which the server receives as fiscalDriveNumber.
        /// </summary>
        protected OnlineCheckResultModel Check(string cis, string token = TestHost.Token) =>
            ServiceProvider.GetService<IOnlineCheckService>()
                .OnlineCheckAsync(cis, token, TestHost.DefaultRegister.SerialNumber).Result;

        protected int CurrentPort() => Cdn.GetCurrentUri().Port;

        /// <summary>
        /// The CDN is disposed before the servers it talks to.
        /// </summary>
        public void Dispose()
        {
            Cdn.Dispose();
            Servers.Dispose();
        }
    }

    public class TokenValidationTests : GisMtTestBase
    {
        /// <summary>
        /// The shared CDN stays unstarted, because each case creates and disposes its own through
        /// RegisterOnlineServices.
        /// </summary>
        public TokenValidationTests() : base(startCdn: false)
        {
        }

        /// <summary>
        /// Each case names a resource key, so the expected text is looked up in UiResources. An
        /// unreachable host is a free port that nothing listens on, and the token "-" yields only a
        /// warning. In every case the CDN must be working after validation.
        /// </summary>
        [Theory]
        [InlineData(TestHost.Token, true, null, null)]
        [InlineData("wrong-token", true, "TokenValidation_Invalid", null)]
        [InlineData(TestHost.Token, false, "TokenValidation_NotConnected", null)]
        [InlineData("-", true, null, "TokenValidation_Ignored")]
        public void EachRegisterTokenIsReportedAndTheCdnServiceStarts(string token, bool reachable, string error, string warning)
        {
            var cdn = TestHost.RegisterOnlineServices(reachable ? Slow : StandInServers.FreePort(),
                new Dictionary<Guid, string> { { TestHost.DefaultRegister.Id, token } });
            try
            {
                TokenValidationHelper.ValidateGisMtSettings();

                // Errors and warnings are compared as whole lists, so any extra message fails the
                // case.
                Assert.Equal(error == null ? new string[0] : new[] { UiResources.ResourceManager.GetString(error) }, TestHost.Host.Errors);
                Assert.Equal(warning == null ? new string[0] : new[] { UiResources.ResourceManager.GetString(warning) }, TestHost.Host.Warnings);
                Assert.True(cdn.IsWorking());
            }
            finally
            {
                cdn.Dispose();
            }
        }

        [Fact]
        public void TokenOfAnUnknownRegisterIsReported()
        {
            // A token keyed by a fresh Guid matches no register of the host.
            var cdn = TestHost.RegisterOnlineServices(Slow, new Dictionary<Guid, string> { { Guid.NewGuid(), TestHost.Token } });
            try
            {
                TokenValidationHelper.ValidateGisMtSettings();

                Assert.Equal(new[] { UiResources.TokenValidation_CashRegisterNotFound }, TestHost.Host.Errors);
            }
            finally
            {
                cdn.Dispose();
            }
        }
    }

    public class CdnServiceTests : GisMtTestBase
    {
        /// <summary>
        /// With these periods a marked host returns after 500 ms, and the list is refreshed every
        /// 1500 ms.
        /// </summary>
        public CdnServiceTests() : base(unavailabilityPeriod: 500, refreshPeriod: 1500)
        {
        }

        [Fact]
        public void HostsAreRankedSkippedWhileUnavailableAndRefreshed()
        {
            // Fast ranks first because Slow's health check is delayed by 150 ms.
            Assert.Equal(Fast, CurrentPort());

            // Marking the current host succeeds, and the next host in rank order takes over.
            Assert.True(Cdn.MarkAsUnavailable(Cdn.GetCurrentUri()));
            Assert.Equal(Slow, CurrentPort());
            // 800 ms is past the 500 ms period, so Fast is usable and first again.
            Thread.Sleep(800);
            Assert.Equal(Fast, CurrentPort());

            // Waits up to 3 s for the timed refresh to request the list again, then checks the
            // path that refresh used.
            var lists = Servers.Requests.Count(r => r.Path.EndsWith("/info"));
            Assert.True(SpinWait.SpinUntil(() => Servers.Requests.Count(r => r.Path.EndsWith("/info")) > lists, 3000));
            Assert.Equal("/api/v4/true-api/cdn/info", Servers.Requests.Last(r => r.Path.EndsWith("/info")).Path);

            // After Stop, GetCurrentUri still returns the last chosen host.
            Cdn.Stop();
            Assert.Equal(Fast, CurrentPort());
        }

        [Fact]
        public void EveryHostUnavailableReloadsTheList()
        {
            Cdn.MarkAsUnavailable(new Uri("http://127.0.0.1:" + Fast));
            Cdn.MarkAsUnavailable(new Uri("http://127.0.0.1:" + Slow));

            // With every host marked, the list is loaded and ranked again, so Fast is current once
            // more.
            Assert.Equal(Fast, CurrentPort());

            // The reload's timer replaces the first one: one timed refresh a period, not two.
            var lists = Servers.Requests.Count(r => r.Path.EndsWith("/info"));
            Thread.Sleep(3300);
            // With one 1500 ms timer, 3.3 s holds at most two refreshes; a second timer running
            // alongside would push the count above 2.
            Assert.InRange(Servers.Requests.Count(r => r.Path.EndsWith("/info")) - lists, 1, 2);
        }
    }

    public class UnhealthyCdnHostsTests : GisMtTestBase
    {
        public UnhealthyCdnHostsTests() : base(startCdn: false)
        {
        }

        [Fact]
        public void HostsWithTheSameHealthTimeAreAllKept()
        {
            // Both health checks fail, so both hosts get the same (longest) time.
            ServiceProvider.GetService<IConfigService>().CdnServiceConfig.HealthCheckMethod = "api/v4/true-api/cdn/unknown";
            // Started only after the health check method is changed, so the first ranking already
            // uses the failing check.
            Cdn.Start();
            var current = Cdn.GetCurrentUri();

            Cdn.MarkAsUnavailable(current);

            // The other host takes over although its health time equals the current one's, which
            // shows equal times do not drop a host.
            Assert.Equal(current.Port == Fast ? Slow : Fast, CurrentPort());
        }
    }

    public class OnlineCodeCheckTests : GisMtTestBase
    {
        /// <summary>
        /// Each note picks a registry code with that status. A null note uses Codes.Clothes, for
        /// which GIS MT answers not found.
        /// </summary>
        [Theory]
        [InlineData("allowed", OnlineCodeCheckStatus.IsAllowed)]
        [InlineData("blocked", OnlineCodeCheckStatus.CodeIsBlocked)]
        [InlineData("sold", OnlineCodeCheckStatus.IsSold)]
        [InlineData("expired", OnlineCodeCheckStatus.IsExpired)]
        [InlineData("not realizable", OnlineCodeCheckStatus.CodeIsNotRealizable)]
        [InlineData(null, OnlineCodeCheckStatus.CodeIsNotFound)]
        public void CodeStatusComesFromGisMtAndIsStored(string note, OnlineCodeCheckStatus expected)
        {
            var cis = note == null ? Codes.Clothes : Cis(note);

            var result = Check(cis);

            Assert.Equal(OnlineCheckStatus.Success, result.OnlineCheckStatus);
            Assert.False(string.IsNullOrEmpty(result.ReqId));
            Assert.NotNull(result.ReqTimestamp);
            var code = Assert.Single(result.Codes);
            Assert.Equal(expected, code.CodeCheckStatus);
            // Single also proves exactly one POST per check. The token travels in the X-API-KEY
            // header.
            var request = Servers.Requests.Single(r => r.Method == "POST");
            Assert.Equal(TestHost.Token, request.Headers["X-API-KEY"]);
            Assert.Equal(TestHost.DefaultRegister.SerialNumber, (string)JObject.Parse(request.Body)["fiscalDriveNumber"]);

            // The stored row must carry the same five fields as the returned code.
            var stored = Assert.Single(ServiceProvider.GetService<ICodesChecksStorageService>().GetOnlineCheckCodeItems(cis));
            Assert.Equal(new object[] { code.Found, code.Sold, code.IsBlocked, code.Realizable, code.ExpireDate },
                new object[] { stored.Found, stored.Sold, stored.IsBlocked, stored.Realizable, stored.ExpireDate });
        }

        [Fact]
        public void CodeWithACyrillicLetterReachesGisMtWhole()
        {
            // Swapping 'Q' for a Cyrillic letter checks that the server receives the code with the
            // very same characters.
            var cis = Codes.Clothes.Replace('Q', 'Ж');

            var result = Check(cis);

            Assert.Equal(OnlineCheckStatus.Success, result.OnlineCheckStatus);
            Assert.Equal(OnlineCodeCheckStatus.CodeIsNotFound, Assert.Single(result.Codes).CodeCheckStatus);
            Assert.Equal(cis, (string)JObject.Parse(Servers.Requests.Single(r => r.Method == "POST").Body)["codes"][0]);
        }

        /// <summary>
        /// 503 and 429 count as the service being unavailable, and the third one leaves the host.
        /// 500 and 203 map to other statuses and keep the host. Every one of these statuses still
        /// allows the offline check.
        /// </summary>
        [Theory]
        [InlineData(503, OnlineCheckStatus.ServiceUnavailable, true)]
        [InlineData(429, OnlineCheckStatus.ServiceUnavailable, true)]
        [InlineData(500, OnlineCheckStatus.TransgranServiceError, false)]
        [InlineData(203, OnlineCheckStatus.EmergencyState, false)]
        public void FailingAnswersAllowTheOfflineCheckAndThirdUnstableMarkLeavesTheHost(int httpStatus, OnlineCheckStatus expected, bool leavesHost)
        {
            // Only Fast fails, and Fast is current at the start, so leaving it means switching to
            // Slow.
            Servers.SetUnstable(Fast, httpStatus);

            for (var i = 0; i < 3; i++)
            {
                var result = Check(Cis("allowed"));
                Assert.Equal(expected, result.OnlineCheckStatus);
                Assert.True(result.OnlineCheckStatus.IsCanUseOfflineCheck());
            }

            Assert.Equal(leavesHost ? Slow : Fast, CurrentPort());
        }

        [Fact]
        public void SuccessClearsTheUnstableMarks()
        {
            Servers.SetUnstable(Fast, 503);
            Check(Cis("allowed"));
            Check(Cis("allowed"));
            Servers.SetUnstable(Fast, 0);
            Assert.Equal(OnlineCheckStatus.Success, Check(Cis("allowed")).OnlineCheckStatus);
            Servers.SetUnstable(Fast, 503);
            Check(Cis("allowed"));

            // Three 503 answers were received in all, but the success in between reset the count,
            // so Fast is kept.
            Assert.Equal(Fast, CurrentPort());
        }

        [Fact]
        public void UnreachableHostIsLeftAtOnce()
        {
            // Both servers are stopped, so the check cannot connect. The CDN leaves Fast after
            // this single failure instead of waiting for three.
            Servers.Stop();

            var result = Check(Cis("allowed"));

            Assert.Equal(OnlineCheckStatus.NotConnected, result.OnlineCheckStatus);
            Assert.True(result.OnlineCheckStatus.IsCanUseOfflineCheck());
            Assert.Equal(Slow, CurrentPort());
        }

        [Fact]
        public void WrongTokenIsRefusedWithoutOfflineCheck()
        {
            // An unauthorized answer returns no codes and forbids the offline check.
            var result = Check(Cis("allowed"), "wrong-token");

            Assert.Equal(OnlineCheckStatus.Unauthorized, result.OnlineCheckStatus);
            Assert.False(result.OnlineCheckStatus.IsCanUseOfflineCheck());
            Assert.Empty(result.Codes);
        }
    }

    public class UnsentOnlineCheckTests : GisMtTestBase
    {
        /// <summary>
        /// The CDN is never started, so it has no current host to send to.
        /// </summary>
        public UnsentOnlineCheckTests() : base(startCdn: false)
        {
        }

        [Fact]
        public void WithoutTokenOrCdnHostNothingIsSentOrStored()
        {
            // A null token gives CdnIsNotConfigured, which forbids the offline check. A token
            // without a host gives CdnIsNotAvailable, which allows it. Neither case sends or
            // stores anything.
            var withoutToken = Check(Cis("allowed"), null);
            var withoutHost = Check(Cis("allowed"));

            Assert.Equal(OnlineCheckStatus.CdnIsNotConfigured, withoutToken.OnlineCheckStatus);
            Assert.False(withoutToken.OnlineCheckStatus.IsCanUseOfflineCheck());
            Assert.Equal(OnlineCheckStatus.CdnIsNotAvailable, withoutHost.OnlineCheckStatus);
            Assert.True(withoutHost.OnlineCheckStatus.IsCanUseOfflineCheck());
            Assert.DoesNotContain(Servers.Requests, r => r.Method == "POST");
            Assert.Empty(ServiceProvider.GetService<ICodesChecksStorageService>().GetOnlineCheckCodeItems(Cis("allowed")));
        }
    }

    public class ExternalOperationTests : GisMtTestBase
    {
        [Theory]
        [InlineData("allowed", OnlineCodeCheckStatus.IsAllowed)]
        [InlineData("blocked", OnlineCodeCheckStatus.CodeIsBlocked)]
        public void OnlineCheckReturnsTheResultAsJson(string note, OnlineCodeCheckStatus expected)
        {
            var pointOfSale = TestHost.Host.PointsOfSale.Single(p => p.IsDefault);
            // The product belongs to the default point of sale through its cooking place type, and
            // is added to the host because OnlineCheck receives it only by Id.
            var product = new Product { Name = "Обувь", CookingPlaceType = new CookingPlaceType { PointOfSale = pointOfSale } };
            TestHost.Host.Products.Add(product);

            var json = JObject.Parse(ExternalOperations.OnlineCheck(Cis(note), "0", 1, product.Id));

            Assert.Equal((int)OnlineCheckStatus.Success, (int)json["OnlineCheckStatus"]);
            Assert.Equal((int)expected, (int)json["Codes"].Single()["CodeCheckStatus"]);
            Assert.False(string.IsNullOrEmpty((string)json["ReqId"]));
            Assert.NotNull((long?)json["ReqTimestamp"]);
            // GisMtRequestToken is written as an explicit JSON null rather than left out.
            Assert.Equal(JTokenType.Null, json["GisMtRequestToken"].Type);
        }
    }
}
