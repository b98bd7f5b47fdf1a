// Stands in for BestHTTP's cookie store: the cookies every HTTPRequest receives and sends.
using System.Collections.Generic;
using System.Net;

namespace BestHTTP.Cookies
{
    public static class CookieJar
    {
        internal static CookieContainer container = new CookieContainer();

        public static List<Cookie> GetAll()
        {
            List<Cookie> all = new List<Cookie>();
            foreach (System.Net.Cookie cookie in container.GetAllCookies())
            {
                // Only the name and value are copied, while BestHTTP's own cookies also carry
                // domain, path and expiry.
                all.Add(new Cookie(cookie.Name, cookie.Value));
            }
            return all;
        }

        public static void Clear()
        {
            container = new CookieContainer();
        }
    }

    public class Cookie
    {
        public string Name { get; private set; }
        public string Value { get; private set; }

        public Cookie(string name, string value)
        {
            Name = name;
            Value = value;
        }
    }
}
