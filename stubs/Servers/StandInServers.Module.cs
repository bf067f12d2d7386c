// Stand-in server for the local module: status, init, outCheck, sell, return and changePassword under any base path.
using System;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace StandIn.Servers
{
    public sealed partial class StandInServers
    {
        /// <summary>Routes by path tail (any base path such as api/v2), then checks Basic authentication.</summary>
        private Reply HandleModule(Exchange ex)
        {
            var routes = new (string Method, string[] Tail, Func<Reply> Handler)[]
            {
                ("GET", new[] { "status" }, ModuleStatus),
                ("POST", new[] { "init" }, () => ModuleInit(ex)),
                ("POST", new[] { "cis", "outCheck" }, () => ModuleOutCheck(ex)),
                ("GET", new[] { "cis", "check" }, () => ModuleObsoleteCheck(ex)),
                ("POST", new[] { "cis", "sell" }, () => ModuleSell(ex, true)),
                ("POST", new[] { "cis", "return" }, () => ModuleSell(ex, false)),
                ("PUT", new[] { "changePassword" }, () => ModuleChangePassword(ex))
            };
            var route = routes.FirstOrDefault(r => ex.EndsWith(r.Tail));
            if (route.Handler == null)
            {
                return new Reply(404, new { reason = "Unknown method: " + ex.Path });
            }

            if (!ex.Is(route.Method))
            {
                return new Reply(405, new { reason = ex.Method + " is not allowed here, use " + route.Method });
            }

            if (!IsModuleAuthorized(ex.Header("Authorization")))
            {
                return ModuleError(401, 4010, "Unauthorized: wrong login or password");
            }

            return route.Handler();
        }

        private bool IsModuleAuthorized(string header)
        {
            const string prefix = "Basic ";
            if (header == null || !header.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            string credentials;
            try
            {
                credentials = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(prefix.Length).Trim()));
            }
            catch (FormatException)
            {
                return false;
            }

            var colon = credentials.IndexOf(':');
            lock (Registry.Sync)
            {
                return colon >= 0
                       && credentials.Substring(0, colon) == Registry.Module.Login
                       && credentials.Substring(colon + 1) == Registry.Module.Password;
            }
        }

        private static Reply ModuleError(int status, int errorCode, string reason) => new Reply(status, new { errorCode, reason });

        private static Reply ModuleOk() => new Reply(200, new { errorCode = 0, reason = "ok" });

        private Reply ModuleStatus()
        {
            lock (Registry.Sync)
            {
                var module = Registry.Module;
                return new Reply(200, new
                {
                    errorCode = 0,
                    lastSync = module.LastSync,
                    version = module.Version,
                    inst = module.Inst,
                    name = module.Name,
                    status = module.Status,
                    operationMode = module.OperationMode,
                    requiresDownload = module.RequiresDownload,
                    dbVersion = module.DbVersion,
                    serviceUrl = GisMtBaseUrls.FirstOrDefault(),
                    lastUpdate = module.LastUpdate,
                    inn = module.Inn
                });
            }
        }

        /// <summary>{"token"}: an accepted GIS MT token makes the module ready, anything else is TokenInvalid.</summary>
        private Reply ModuleInit(Exchange ex)
        {
            var token = (string)ex.Json["token"];
            if (string.IsNullOrEmpty(token))
            {
                return ModuleError(400, 6010, "token is required");
            }

            if (!Registry.IsAcceptedToken(token))
            {
                return ModuleError(400, 4015, "GIS MT token is invalid");
            }

            lock (Registry.Sync)
            {
                var now = NowMs();
                Registry.Module.Token = token;
                Registry.Module.Status = "ready";
                Registry.Module.RequiresDownload = false;
                Registry.Module.LastSync = now;
                Registry.Module.LastUpdate = now;
            }

            return ModuleOk();
        }

        /// <summary>{"cis_list":[...]}: the module knows blocks and sales only, so a code it does not hold is not blocked.</summary>
        private Reply ModuleOutCheck(Exchange ex)
        {
            var list = ex.Json["cis_list"] as JArray;
            if (list == null || list.Count == 0)
            {
                return ModuleError(400, 6010, "cis_list is required");
            }

            lock (Registry.Sync)
            {
                return new Reply(200, new
                {
                    errorCode = 0,
                    results = new[]
                    {
                        new
                        {
                            reqId = Guid.NewGuid().ToString(),
                            reqTimestamp = NowMs(),
                            inst = Registry.Module.Inst,
                            version = Registry.Module.Version,
                            codes = list.Select(c => ModuleCodeAnswer((string)c, true)).ToArray()
                        }
                    }
                });
            }
        }

        /// <summary>Old GET /cis/check?cis=...: one code, no results level.</summary>
        private Reply ModuleObsoleteCheck(Exchange ex)
        {
            var cis = ex.Query["cis"];
            if (string.IsNullOrEmpty(cis))
            {
                return ModuleError(400, 6010, "cis is required");
            }

            lock (Registry.Sync)
            {
                return new Reply(200, new
                {
                    errorCode = 0,
                    reqId = Guid.NewGuid().ToString(),
                    reqTimestamp = NowMs(),
                    inst = Registry.Module.Inst,
                    codes = new[] { ModuleCodeAnswer(cis, false) }
                });
            }
        }

        private JObject ModuleCodeAnswer(string cis, bool withSale)
        {
            var entry = Registry.Find(cis);
            var answer = new JObject
            {
                ["cis"] = cis,
                ["printView"] = entry?.EffectivePrintView ?? MarkingRegistry.ShortForm(cis)
            };
            Put(answer, "gtin", entry?.EffectiveGtin ?? MarkingRegistry.GtinOf(cis));
            answer["isBlocked"] = entry?.IsBlocked ?? false;
            if (withSale)
            {
                answer["sold"] = Registry.IsSold(cis);
                Put(answer, "isGreyGtin", entry?.IsGreyGtin);
            }

            return answer;
        }

        /// <summary>{"cis"}: sell marks the code sold (Solded if it already is), return unmarks it (NotSolded if it is not).</summary>
        private Reply ModuleSell(Exchange ex, bool sell)
        {
            var cis = (string)ex.Json["cis"];
            if (string.IsNullOrEmpty(cis))
            {
                return ModuleError(400, 6010, "cis is required");
            }

            lock (Registry.Sync)
            {
                if (Registry.IsSold(cis) == sell)
                {
                    return sell ? ModuleError(400, 4070, "Code is already sold") : ModuleError(400, 4075, "Code is not sold");
                }

                var entry = Registry.Find(cis);
                if (entry != null)
                {
                    entry.Sold = sell;
                }
                else if (sell)
                {
                    Registry.SoldUnknownCodes.Add(MarkingRegistry.ShortForm(cis));
                }
                else
                {
                    Registry.SoldUnknownCodes.Remove(MarkingRegistry.ShortForm(cis));
                }
            }

            return ModuleOk();
        }

        /// <summary>{"newPassword"}: replaces the password the module accepts.</summary>
        private Reply ModuleChangePassword(Exchange ex)
        {
            var newPassword = (string)ex.Json["newPassword"];
            if (string.IsNullOrEmpty(newPassword))
            {
                return ModuleError(400, 6010, "newPassword is required");
            }

            lock (Registry.Sync)
            {
                Registry.Module.Password = newPassword;
            }

            return ModuleOk();
        }
    }
}
