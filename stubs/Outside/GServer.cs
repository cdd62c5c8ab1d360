// Stand-in for the game's server and its TCP client library (GServer), not their code: a real TCP
// client, and a small server in this process that keeps each player's money. Both use the address
// that ServerAddress gives (this machine); nothing goes anywhere else. One command a line: the
// command's type name, a tab, its fields as JSON.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace GServer
{
    /// Where the game's server listens: a setting for the host or a test (this machine by default).
    public static class ServerAddress
    {
        public static string Host = "127.0.0.1";
        public static int Port = 8808;
    }

    public interface IGCommand { }

    /// A command type with its own event, raised on the network thread when one arrives.
    public abstract class GCommand<T> : IGCommand where T : GCommand<T>
    {
        static event Action<T> received;

        public static void AddEvent(Action<T> handler) { received += handler; }

        internal static void Raise(T command) { received?.Invoke(command); }
    }

    public class ComSocketConnect : GCommand<ComSocketConnect> { }
    public class ComSocketDisconnect : GCommand<ComSocketDisconnect> { }
    public class ComPing : GCommand<ComPing> { }

    public class ComGetPlayerDataRequest : GCommand<ComGetPlayerDataRequest>
    {
        public string PlayerId;
        public string PlayerPwd;
    }

    public class ComUpdatePlayerData : GCommand<ComUpdatePlayerData>
    {
        public string PlayerId;
        public int PlayerMoney;
    }

    public class ComSaveData : GCommand<ComSaveData>
    {
        public int PlayerMoney;
        public string PlayerId;
    }

    public static class GError
    {
        public static Action<string> OnError;

        internal static void Report(string error) { OnError?.Invoke(error); }
    }

    static class Wire
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        internal static string Write(IGCommand command)
        {
            return command.GetType().Name + "\t" + JsonSerializer.Serialize(command, command.GetType(), options);
        }

        internal static IGCommand Read(string line)
        {
            int tab = line.IndexOf('\t');
            if (tab < 0) return null;
            Type type = typeof(IGCommand).Assembly.GetType("GServer." + line.Substring(0, tab));
            if (type == null || !typeof(IGCommand).IsAssignableFrom(type)) return null;
            return (IGCommand)JsonSerializer.Deserialize(line.Substring(tab + 1), type, options);
        }
    }

    public class GTCPClientUnity
    {
        TcpClient tcp;
        StreamWriter writer;
        volatile bool closing;

        /// Connects and then reads the server's commands until the connection ends: call it on a thread
        /// of its own. Each command is raised as its type's event, on that thread.
        public void Connect(string host, int port)
        {
            try
            {
                tcp = new TcpClient();
                tcp.Connect(host, port);
                var stream = tcp.GetStream();
                writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
                var reader = new StreamReader(stream, Encoding.UTF8);
                ComSocketConnect.Raise(new ComSocketConnect());
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (Wire.Read(line) is ComUpdatePlayerData update) ComUpdatePlayerData.Raise(update);
                }
            }
            catch (Exception e) when (e is SocketException || e is IOException || e is ObjectDisposedException || e is JsonException)
            {
                if (!closing) GError.Report(e.Message);
            }
            if (!closing && writer != null) ComSocketDisconnect.Raise(new ComSocketDisconnect());
        }

        public void SendCommand(IGCommand command)
        {
            StreamWriter w = writer;
            if (w == null) { GError.Report("not connected"); return; }
            try { lock (w) w.WriteLine(Wire.Write(command)); }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException) { GError.Report(e.Message); }
        }

        public void OnPingTimer() { SendCommand(new ComPing()); }

        public void Close()
        {
            closing = true;
            tcp?.Close();
        }
    }

    /// The game's server, in this process: at ServerAddress (a port of 0 takes a free one and is written
    /// back), it answers a login with the player's money and keeps what the player saves.
    public static class GameServer
    {
        static readonly ConcurrentDictionary<string, int> money = new ConcurrentDictionary<string, int>();
        static TcpListener listener;
        static readonly ConcurrentDictionary<TcpClient, bool> clients = new ConcurrentDictionary<TcpClient, bool>();

        /// The money a player has on the server (0 for one it has never seen).
        public static int Money(string playerId) { return money.TryGetValue(playerId, out int m) ? m : 0; }

        public static void SetMoney(string playerId, int amount) { money[playerId] = amount; }

        public static void Start()
        {
            listener = new TcpListener(IPAddress.Parse(ServerAddress.Host), ServerAddress.Port);
            listener.Start();
            ServerAddress.Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            TcpListener l = listener;
            new Thread(() => Accept(l)) { IsBackground = true }.Start();
        }

        /// Stops listening, drops the connections and forgets every player.
        public static void Stop()
        {
            listener?.Stop();
            listener = null;
            foreach (TcpClient c in clients.Keys) c.Close();
            clients.Clear();
            money.Clear();
        }

        static void Accept(TcpListener l)
        {
            try
            {
                while (true)
                {
                    TcpClient client = l.AcceptTcpClient();
                    clients[client] = true;
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException) { }
        }

        static void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    var stream = client.GetStream();
                    var reader = new StreamReader(stream, Encoding.UTF8);
                    var writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        switch (Wire.Read(line))
                        {
                            case ComGetPlayerDataRequest login:
                                writer.WriteLine(Wire.Write(new ComUpdatePlayerData { PlayerId = login.PlayerId, PlayerMoney = Money(login.PlayerId ?? "") }));
                                break;
                            case ComSaveData save when !string.IsNullOrEmpty(save.PlayerId):
                                money[save.PlayerId] = save.PlayerMoney;
                                break;
                            case ComSaveData _:
                                Console.WriteLine("game server: a save without a player id is dropped");
                                break;
                        }
                    }
                }
                catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is JsonException) { }
            }
            clients.TryRemove(client, out _);
        }
    }
}
