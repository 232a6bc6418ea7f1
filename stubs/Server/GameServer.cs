// Stand-in for the game's server: answers other games, log-in with scores and the top list, and news, from memory, on loopback.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace GameServer
{
    /// <summary>
    /// GET &lt;prefix&gt;bp?w=other (or other_ios) → {"games":[{url,name,icon}]};
    /// bp?w=login&amp;vid=&amp;name=&amp;scores=&amp;looses=&amp;coins=&amp;blocks= → stores the user (an empty vid is not stored;
    /// a record replaces the stored one only when its scores are higher) and answers {"users":[{vid,name,scores,looses,coins,blocks}]},
    /// the top 100 by scores; bp?w=news → {"news":[{icon,title,desc:{ru,en},market}]}.
    /// </summary>
    public class Server
    {
        private class User
        {
            public string Vid;
            public string Name;
            public int Scores;
            public int Looses;
            public int Coins;
            public int Blocks;
        }

        private static readonly JsonSerializerSettings _camel = new JsonSerializerSettings { ContractResolver = new CamelCasePropertyNamesContractResolver() };

        private readonly HttpListener _listener = new HttpListener();

        private readonly List<User> _users = new List<User>
        {
            new User { Vid = "1001", Name = "Anna", Scores = 5200, Looses = 3, Coins = 410, Blocks = 96 },
            new User { Vid = "1002", Name = "Boris", Scores = 3100, Looses = 5, Coins = 260, Blocks = 61 },
            new User { Vid = "1003", Name = "Chen", Scores = 2400, Looses = 2, Coins = 180, Blocks = 44 },
            new User { Vid = "1004", Name = "Dana", Scores = 900, Looses = 7, Coins = 75, Blocks = 18 },
            new User { Vid = "1005", Name = "Emil", Scores = 150, Looses = 1, Coins = 12, Blocks = 4 }
        };

        private string _prefix;

        public void Start(string prefixUrl)
        {
            _prefix = prefixUrl;
            _listener.Prefixes.Add(prefixUrl);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Close();
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    Answer(_listener.GetContext());
                }
            }
            catch (HttpListenerException)
            {
                // Stop closed the listener.
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var query = context.Request.QueryString;
            object answer;
            switch (query["w"])
            {
                case "other":
                case "other_ios":
                    answer = new
                    {
                        games = new[]
                        {
                            new { url = "https://games.example/meadow", name = "Meadow Run", icon = _prefix + "icons/meadow.png" },
                            new { url = "https://games.example/hive", name = "Hive Builder", icon = _prefix + "icons/hive.png" },
                            new { url = "https://games.example/pond", name = "Pond Hopper", icon = _prefix + "icons/pond.png" }
                        }
                    };
                    break;
                case "login":
                    Login(query);
                    answer = new { users = _users.OrderByDescending(x => x.Scores).Take(100) };
                    break;
                case "news":
                    answer = new
                    {
                        news = new[]
                        {
                            new { icon = "spring.png", title = "Spring Cup", desc = new { ru = "Весенний кубок: новые трассы.", en = "Spring Cup: new tracks." }, market = "https://games.example/spring" },
                            new { icon = "dragonfly.png", title = "New flyer", desc = new { ru = "Стрекоза уже в магазине.", en = "The dragonfly is in the shop." }, market = "https://games.example/shop" }
                        }
                    };
                    break;
                default:
                    context.Response.StatusCode = 404;
                    context.Response.Close();
                    return;
            }
            var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(answer, _camel));
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private void Login(NameValueCollection query)
        {
            var vid = query["vid"];
            if (string.IsNullOrEmpty(vid))
            {
                return;
            }
            var user = _users.FirstOrDefault(x => x.Vid == vid);
            if (user == null)
            {
                user = new User { Vid = vid };
                _users.Add(user);
            }
            user.Name = query["name"];
            var scores = int.Parse(query["scores"]);
            if (scores > user.Scores)
            {
                user.Scores = scores;
                user.Looses = int.Parse(query["looses"]);
                user.Coins = int.Parse(query["coins"]);
                user.Blocks = int.Parse(query["blocks"]);
            }
        }
    }
}
