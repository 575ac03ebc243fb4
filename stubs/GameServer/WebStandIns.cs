// Stand-ins for the web services the client calls, on http://127.0.0.1:7234/: WeChat's OAuth sign-in
// API (/sns/oauth2/access_token, /sns/userinfo, /sns/oauth2/refresh_token, plus the head images it
// names) and the receipt-verification service (/api/apple_buy_verify), which always answers unpaid.
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
    class WebStandIns
    {
        const string Origin = "http://127.0.0.1:7234";
        readonly HttpListener http = new HttpListener();
        readonly HashSet<string> usedCodes = new HashSet<string>();
        readonly Dictionary<string, string> accessTokens = new Dictionary<string, string>();
        readonly Dictionary<string, string> refreshTokens = new Dictionary<string, string>();

        public void Start()
        {
            http.Prefixes.Add(Origin + "/");
            http.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            http.Close();
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = http.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    lock (this)
                    {
                        Answer(ctx);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }
            }
        }

        void Answer(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath;
            var q = ctx.Request.QueryString;
            string openid;
            object reply;
            if (path == "/sns/oauth2/access_token")
            {
                // A code serves once. Its user is the text before the last '.', so every code of
                // one device user gives the same openid and unionid.
                string code = q["code"] ?? string.Empty;
                reply = code.Length > 0 && usedCodes.Add(code) ? Tokens(OpenId(code.Contains('.') ? code.Substring(0, code.LastIndexOf('.')) : code), null) : Error("invalid code");
            }
            else if (path == "/sns/oauth2/refresh_token")
            {
                string refresh = q["refresh_token"] ?? string.Empty;
                reply = refreshTokens.TryGetValue(refresh, out openid) ? Tokens(openid, refresh) : Error("invalid refresh_token");
            }
            else if (path == "/sns/userinfo")
            {
                reply = accessTokens.TryGetValue(q["access_token"] ?? string.Empty, out openid) && openid == q["openid"] ? UserInfo(openid) : Error("invalid access_token");
            }
            else if (path == "/api/apple_buy_verify")
            {
                reply = new { result = 1 };
            }
            else if (path.StartsWith("/head/"))
            {
                Write(ctx, "image/jpeg", new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
                return;
            }
            else
            {
                ctx.Response.StatusCode = 404;
                ctx.Response.Close();
                return;
            }
            Write(ctx, "application/json", Encoding.UTF8.GetBytes(JsonSerializer.Serialize(reply, new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping })));
        }

        static void Write(HttpListenerContext ctx, string type, byte[] body)
        {
            ctx.Response.ContentType = type;
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }

        /// <summary>A user's openid; its unionid is the same text with "u" for the leading "o".</summary>
        static string OpenId(string user)
        {
            return "o" + Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(user))).Substring(0, 27).ToLowerInvariant();
        }

        object Tokens(string openid, string refresh)
        {
            string access = Guid.NewGuid().ToString("N");
            // Entries are never removed, so an access token keeps working after the 7200 seconds
            // given as expires_in. WeChat's access tokens stop working when that time runs out.
            accessTokens[access] = openid;
            if (refresh == null)
            {
                refresh = Guid.NewGuid().ToString("N");
                refreshTokens[refresh] = openid;
            }
            return new { access_token = access, expires_in = 7200, refresh_token = refresh, openid = openid, scope = "snsapi_userinfo", unionid = "u" + openid.Substring(1) };
        }

        static object UserInfo(string openid)
        {
            return new
            {
                openid = openid,
                nickname = "微信玩家" + openid.Substring(1, 4),
                sex = 1,
                province = "Hebei",
                city = "Baoding",
                country = "CN",
                headimgurl = Origin + "/head/" + openid + ".jpg",
                privilege = string.Empty,
                unionid = "u" + openid.Substring(1),
            };
        }

        static object Error(string message)
        {
            // Every error here has errcode 40029, which WeChat uses only for an invalid code.
            // WeChat reports a bad access token or refresh token with other codes.
            return new { errcode = 40029, errmsg = message };
        }
    }
}
