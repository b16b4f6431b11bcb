// Stand-in for the game's online scores server (the host named in src/HighScores.cs), which can't
// be had here: a small HTTP server on 127.0.0.1 that records the scores posted to it and answers
// both requests with stats computed from them. The game's requests still name its own host: the
// program points the device's HTTP proxy (HttpClient.DefaultProxy) at Url, and a request sent
// through a proxy carries its whole URL. An unknown request gets 404.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;

public class ScoresServer : IDisposable
{
	class Entry
	{
		public int type, score, level;
		public string id;
	}

	readonly TcpListener m_Listener = new TcpListener(IPAddress.Loopback, 0);
	readonly List<Entry> m_Scores = new List<Entry>();

	public ScoresServer()
	{
		m_Listener.Start();
		Task.Run(Serve);
	}

	public string Url
	{
		get { return "http://127.0.0.1:" + ((IPEndPoint)m_Listener.LocalEndpoint).Port + "/"; }
	}

	public void Dispose()
	{
		m_Listener.Stop();
	}

	async Task Serve()
	{
		while (true)
		{
			TcpClient client;
			try
			{
				client = await m_Listener.AcceptTcpClientAsync();
			}
			catch (Exception)
			{
				return;	// stopped
			}
			_ = Task.Run(() => Answer(client));
		}
	}

	void Answer(TcpClient client)
	{
		using (client)
		{
			NetworkStream stream = client.GetStream();
			StreamReader reader = new StreamReader(stream, Encoding.ASCII);
			string[] request = (reader.ReadLine() ?? "").Split(' ');
			while (!string.IsNullOrEmpty(reader.ReadLine()))
			{
				// the headers
			}
			string json = request.Length > 1 ? Handle(request[1]) : null;
			byte[] body = Encoding.UTF8.GetBytes(json ?? "unknown request");
			string head = "HTTP/1.1 " + (json != null ? "200 OK" : "404 Not Found") + "\r\nContent-Type: application/json\r\nContent-Length: " +
				body.Length + "\r\nConnection: close\r\n\r\n";
			stream.Write(Encoding.ASCII.GetBytes(head));
			stream.Write(body);
		}
	}

	// The stats JSON, or null for a request it does not know.
	string Handle(string target)
	{
		Uri uri = new Uri(new Uri("http://127.0.0.1/"), target);
		System.Collections.Specialized.NameValueCollection query = HttpUtility.ParseQueryString(uri.Query);
		string id = query["id"];
		if (!int.TryParse(query["type"], out int type) || id == null)
			return null;
		lock (m_Scores)
		{
			switch (query["f"])
			{
			case "postscore":
				if (!int.TryParse(query["score"], out int score) || !int.TryParse(query["level"], out int level))
					return null;
				m_Scores.Add(new Entry { type = type, score = score, level = level, id = id });
				break;
			case "getscores":
				break;
			default:
				return null;
			}
			return Stats(type, id);
		}
	}

	// The player's rank (by best score) among all scores of the type, last and best score, the
	// averages over everyone, the top ten, and five scores from two places above the player's.
	string Stats(int type, string id)
	{
		List<Entry> all = m_Scores.Where(e => e.type == type).ToList();
		List<Entry> mine = all.Where(e => e.id == id).ToList();
		List<int> ranked = all.Select(e => e.score).OrderByDescending(s => s).ToList();
		Entry best = mine.OrderByDescending(e => e.score).FirstOrDefault();
		int rank = best == null ? 0 : ranked.Count(s => s > best.score) + 1;
		int startRank = Math.Max(1, rank - 2);
		Dictionary<string, object> stats = new Dictionary<string, object>
		{
			["rank"] = rank.ToString(),
			["score"] = (mine.Count > 0 ? mine[mine.Count - 1].score : 0).ToString(),
			["highscore"] = (best != null ? best.score : 0).ToString(),
			["highlevel"] = (best != null ? best.level : 0).ToString(),
			["avgscore"] = (all.Count > 0 ? Math.Round(all.Average(e => e.score)) : 0).ToString(CultureInfo.InvariantCulture),
			["avglevel"] = (all.Count > 0 ? Math.Round(all.Average(e => e.level), 1) : 0).ToString(CultureInfo.InvariantCulture),
			["topscores"] = ranked.Take(10),
			["start_rank"] = startRank,
			["rankscores"] = ranked.Skip(startRank - 1).Take(5),
		};
		return JsonSerializer.Serialize(stats);
	}
}
