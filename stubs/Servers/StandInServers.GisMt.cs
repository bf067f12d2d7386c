// Stand-in server for GIS MT: the CDN host list, the health check and the online codes check.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace StandIn.Servers
{
    public sealed partial class StandInServers
    {
        private const string DateFormat = "yyyy-MM-dd'T'HH:mm:ss.fff'Z'";

        /// <summary>
        /// Routes by method and path tail, whatever the configured prefix: GET …health… = health check,
        /// GET …/info (or …/list, …/hosts) = CDN list, POST …/check = codes check, anything under
        /// /control = failover controls (no token needed).
        /// </summary>
        private Reply HandleGisMt(int port, Exchange ex)
        {
            var state = gisMtStates[port];
            // Paths under /control are answered before the X-API-KEY check and exist only on this
            // server; GIS MT itself offers no such endpoints.
            if (ex.Segments.Length > 0 && ex.Segments[0].Equals("control", StringComparison.OrdinalIgnoreCase))
            {
                return HandleControl(port, state, ex);
            }

            Func<Reply> handler;
            // Routing goes by method and by a substring or ending of the path, so any prefix
            // reaches these handlers, whereas GIS MT answers only at its fixed API paths.
            if (ex.Is("GET") && ex.Segments.Any(s => s.IndexOf("health", StringComparison.OrdinalIgnoreCase) >= 0))
            {
                handler = () => HealthCheck(state);
            }
            else if (ex.Is("GET") && (ex.EndsWith("info") || ex.EndsWith("list") || ex.EndsWith("hosts")))
            {
                handler = CdnList;
            }
            else if (ex.Is("POST") && ex.EndsWith("check"))
            {
                handler = () => CodesCheck(state, ex);
            }
            else
            {
                return new Reply(404, new { code = 404, description = "Unknown method: " + ex.Method + " " + ex.Path });
            }

            if (!Registry.IsAcceptedToken(ex.Header("X-API-KEY")))
            {
                return new Reply(401, new { code = 401, description = "Unauthorized: X-API-KEY is missing or not an accepted token" });
            }

            return handler();
        }

        private Reply CdnList()
        {
            return new Reply(200, new
            {
                code = 0,
                description = "ok",
                hosts = GisMtBaseUrls.Select(url => new { host = url }).ToArray()
            });
        }

        private static Reply HealthCheck(GisMtListenerState state)
        {
            var delay = state.HealthDelayMs;
            if (delay > 0)
            {
                Thread.Sleep(delay);
            }

            // avgTimeMs echoes the configured delay slept above, not a measured average processing
            // time as GIS MT reports it.
            return new Reply(200, new { code = 0, description = "ok", avgTimeMs = delay });
        }

        /// <summary>Body {"codes":[...],"fiscalDriveNumber":...}; one answer per code, from the registry.</summary>
        private Reply CodesCheck(GisMtListenerState state, Exchange ex)
        {
            var unstable = state.UnstableStatus;
            if (unstable != 0)
            {
                return new Reply(unstable, new { code = unstable == 500 ? 5000 : unstable, description = "Stand-in GIS MT listener set unstable" });
            }

            var codes = ex.Json["codes"] as JArray;
            if (codes == null || codes.Count == 0)
            {
                return new Reply(400, new { code = 400, description = "codes is required" });
            }

            return new Reply(200, new
            {
                code = 0,
                description = "ok",
                reqId = Guid.NewGuid().ToString(),
                reqTimestamp = NowMs(),
                codes = codes.Select(c => OnlineCodeAnswer((string)c)).ToArray()
            });
        }

        private JObject OnlineCodeAnswer(string cis)
        {
            var answer = new JObject { ["cis"] = cis };
            var entry = Registry.Find(cis);
            if (entry == null)
            {
                answer["found"] = false;
                answer["valid"] = false;
                answer["printView"] = MarkingRegistry.ShortForm(cis);
                Put(answer, "gtin", MarkingRegistry.GtinOf(cis));
                answer["errorCode"] = 10;
                answer["message"] = "Code not found in GIS MT";
                return answer;
            }

            lock (Registry.Sync)
            {
                answer["found"] = true;
                answer["valid"] = entry.Valid;
                answer["printView"] = entry.EffectivePrintView;
                Put(answer, "gtin", entry.EffectiveGtin);
                Put(answer, "groupIds", entry.GroupIds);
                answer["verified"] = entry.Verified;
                answer["realizable"] = entry.Realizable;
                answer["utilised"] = entry.Utilised;
                Put(answer, "expireDate", entry.ExpireDate?.ToUniversalTime().ToString(DateFormat));
                Put(answer, "productionDate", entry.ProductionDate?.ToUniversalTime().ToString(DateFormat));
                Put(answer, "productWeight", entry.ProductWeight);
                Put(answer, "prVetDocument", entry.PrVetDocument);
                Put(answer, "isOwner", entry.IsOwner);
                answer["isBlocked"] = entry.IsBlocked;
                Put(answer, "ogvs", entry.Ogvs);
                answer["isTracking"] = entry.IsTracking;
                answer["sold"] = entry.Sold;
                Put(answer, "eliminationState", entry.EliminationState);
                Put(answer, "mrp", entry.Mrp);
                Put(answer, "smp", entry.Smp);
                Put(answer, "grayZone", entry.GrayZone);
                Put(answer, "innerUnitCount", entry.InnerUnitCount);
                Put(answer, "soldUnitCount", entry.SoldUnitCount);
                Put(answer, "packageType", entry.PackageType);
                Put(answer, "parent", entry.Parent);
                Put(answer, "producerInn", entry.ProducerInn);
            }

            return answer;
        }

        private static void Put(JObject target, string name, object value)
        {
            if (value != null)
            {
                target[name] = JToken.FromObject(value);
            }
        }

        /// <summary>
        /// POST /control/unstable?on=1[&amp;status=429] (on=0 ends it) and POST /control/delay?ms=50
        /// (health check delay).
        /// </summary>
        private static Reply HandleControl(int port, GisMtListenerState state, Exchange ex)
        {
            if (ex.EndsWith("unstable"))
            {
                var on = ex.Query["on"];
                var status = int.TryParse(ex.Query["status"], out var s) ? s : 503;
                state.UnstableStatus = on == "0" || string.Equals(on, "false", StringComparison.OrdinalIgnoreCase) ? 0 : status;
            }
            else if (ex.EndsWith("delay") && int.TryParse(ex.Query["ms"], out var ms))
            {
                state.HealthDelayMs = Math.Max(0, ms);
            }
            else
            {
                return new Reply(404, new { description = "Use /control/unstable?on=1&status=503 or /control/delay?ms=50" });
            }

            return new Reply(200, new { port, unstableStatus = state.UnstableStatus, healthDelayMs = state.HealthDelayMs });
        }
    }
}
