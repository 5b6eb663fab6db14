// Stand-in for XNA 4.0's Microsoft.Xna.Framework.Net (the console's matchmaking and session
// service), which MonoGame does not have. It runs a session on this one console: Create hosts a
// session holding the signed-in local gamer, Find sees no other consoles, and data sent is looped
// back to the local gamers. Only the members the game calls are here.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Net
{
    public enum NetworkSessionState
    {
        Lobby,
        Playing,
        Ended
    }

    /// <summary>
    /// XNA also has Local and Ranked session types; this stub defines only these two, and Create
    /// and Find ignore the type they are given.
    /// </summary>
    public enum NetworkSessionType
    {
        SystemLink,
        PlayerMatch
    }

    /// <summary>
    /// Only None is defined here, and SendData ignores its options argument; XNA also offers
    /// reliable and in-order delivery.
    /// </summary>
    public enum SendDataOptions
    {
        None
    }

    public class NetworkException : Exception
    {
        public NetworkException(string message)
            : base(message)
        {
        }
    }

    public class NetworkSessionProperties
    {
        readonly int?[] values = new int?[8];

        public int? this[int index]
        {
            get { return values[index]; }
            set { values[index] = value; }
        }
    }

    public class AvailableNetworkSession
    {
    }

    public class AvailableNetworkSessionCollection : ReadOnlyCollection<AvailableNetworkSession>
    {
        internal AvailableNetworkSessionCollection(IList<AvailableNetworkSession> sessions)
            : base(sessions)
        {
        }
    }

    public class GamerJoinedEventArgs : EventArgs
    {
        internal GamerJoinedEventArgs(NetworkGamer gamer) { Gamer = gamer; }

        public NetworkGamer Gamer { get; private set; }
    }

    public class GamerLeftEventArgs : EventArgs
    {
        internal GamerLeftEventArgs(NetworkGamer gamer) { Gamer = gamer; }

        public NetworkGamer Gamer { get; private set; }
    }

    public class GameStartedEventArgs : EventArgs
    {
    }

    public class GameEndedEventArgs : EventArgs
    {
    }

    public class NetworkSessionEndedEventArgs : EventArgs
    {
    }

    public class NetworkGamer : Gamer
    {
        internal NetworkGamer(NetworkSession session, byte id, string gamertag, bool isLocal)
            : base(gamertag)
        {
            Session = session;
            Id = id;
            IsLocal = isLocal;
        }

        internal NetworkSession Session { get; private set; }

        public byte Id { get; private set; }

        public bool IsLocal { get; private set; }

        public bool IsHost { get { return Session.Host == this; } }

        public bool IsReady { get; set; }
    }

    public class LocalNetworkGamer : NetworkGamer
    {
        readonly Queue<KeyValuePair<NetworkGamer, byte[]>> inbox = new Queue<KeyValuePair<NetworkGamer, byte[]>>();

        internal LocalNetworkGamer(NetworkSession session, byte id, SignedInGamer signedInGamer)
            : base(session, id, signedInGamer.Gamertag, true)
        {
            SignedInGamer = signedInGamer;
        }

        public SignedInGamer SignedInGamer { get; private set; }

        public bool IsDataAvailable { get { return inbox.Count > 0; } }

        // Sends the writer's data to every gamer of the session (on one console, the local gamers,
        // the sender included) and empties the writer.
        public void SendData(PacketWriter data, SendDataOptions options)
        {
            byte[] packet = data.TakeData();
            foreach (LocalNetworkGamer gamer in Session.LocalGamers)
            {
                gamer.inbox.Enqueue(new KeyValuePair<NetworkGamer, byte[]>(this, packet));
            }
        }

        // Loads the oldest packet into the reader and returns the number of bytes read.
        public int ReceiveData(PacketReader data, out NetworkGamer sender)
        {
            KeyValuePair<NetworkGamer, byte[]> packet = inbox.Dequeue();
            sender = packet.Key;
            data.Load(packet.Value);
            return packet.Value.Length;
        }

        internal void Leave()
        {
            IsDisposed = true;
            inbox.Clear();
        }
    }

    public class PacketWriter : BinaryWriter
    {
        public PacketWriter()
            : base(new MemoryStream())
        {
        }

        public void Write(Vector3 value)
        {
            Write(value.X);
            Write(value.Y);
            Write(value.Z);
        }

        internal byte[] TakeData()
        {
            MemoryStream stream = (MemoryStream)BaseStream;
            byte[] data = stream.ToArray();
            stream.SetLength(0);
            return data;
        }
    }

    public class PacketReader : BinaryReader
    {
        public PacketReader()
            : base(new MemoryStream())
        {
        }

        public Vector3 ReadVector3()
        {
            float x = ReadSingle();
            float y = ReadSingle();
            float z = ReadSingle();
            return new Vector3(x, y, z);
        }

        internal void Load(byte[] data)
        {
            MemoryStream stream = (MemoryStream)BaseStream;
            stream.SetLength(0);
            stream.Write(data, 0, data.Length);
            stream.Position = 0;
        }
    }

    public class NetworkSession : IDisposable
    {
        static byte nextId;

        readonly List<NetworkGamer> allGamers = new List<NetworkGamer>();
        readonly List<LocalNetworkGamer> localGamers = new List<LocalNetworkGamer>();
        EventHandler<GamerJoinedEventArgs> gamerJoined;

        NetworkSession(NetworkSessionProperties properties)
        {
            SessionProperties = properties;
            SessionState = NetworkSessionState.Lobby;
        }

        // Hosts a session on this console with every signed-in gamer, up to maxLocalGamers.
        public static NetworkSession Create(NetworkSessionType sessionType, int maxLocalGamers, int maxGamers, int privateGamerSlots, NetworkSessionProperties sessionProperties)
        {
            // Create ignores sessionType, maxGamers and privateGamerSlots, which XNA uses to set
            // up the session; here only maxLocalGamers limits who is added.
            NetworkSession session = new NetworkSession(sessionProperties);
            for (int i = 0; i < 4 && session.localGamers.Count < maxLocalGamers; i++)
            {
                SignedInGamer signedInGamer = Gamer.SignedInGamers[(PlayerIndex)i];
                if (signedInGamer != null)
                {
                    LocalNetworkGamer gamer = new LocalNetworkGamer(session, nextId++, signedInGamer);
                    session.localGamers.Add(gamer);
                    session.allGamers.Add(gamer);
                }
            }
            if (session.localGamers.Count == 0)
            {
                throw new NetworkException("No gamer is signed in.");
            }
            session.Host = session.localGamers[0];
            return session;
        }

        // No other consoles answer: the collection is always empty.
        public static AvailableNetworkSessionCollection Find(NetworkSessionType sessionType, int maxLocalGamers, NetworkSessionProperties searchProperties)
        {
            return new AvailableNetworkSessionCollection(new List<AvailableNetworkSession>());
        }

        /// <summary>
        /// This always throws, whereas XNA connects to the given session; because Find returns no
        /// sessions here, the game has none to pass in.
        /// </summary>
        public static NetworkSession Join(AvailableNetworkSession availableSession)
        {
            throw new NetworkException("The session is no longer available.");
        }

        public NetworkSessionProperties SessionProperties { get; private set; }

        public NetworkSessionState SessionState { get; private set; }

        internal NetworkGamer Host { get; private set; }

        public bool IsHost { get { return Host != null && Host.IsLocal; } }

        public bool IsDisposed { get; private set; }

        public bool AllowHostMigration { get; set; }

        public bool AllowJoinInProgress { get; set; }

        public ReadOnlyCollection<NetworkGamer> AllGamers { get { return allGamers.AsReadOnly(); } }

        public ReadOnlyCollection<LocalNetworkGamer> LocalGamers { get { return localGamers.AsReadOnly(); } }

        public bool IsEveryoneReady
        {
            get { return allGamers.TrueForAll(gamer => gamer.IsReady); }
        }

        // A handler attached to GamerJoined is told at once of the gamers already in the session.
        public event EventHandler<GamerJoinedEventArgs> GamerJoined
        {
            add
            {
                gamerJoined += value;
                foreach (NetworkGamer gamer in allGamers.ToArray())
                {
                    value(this, new GamerJoinedEventArgs(gamer));
                }
            }
            remove { gamerJoined -= value; }
        }

        /// <summary>
        /// Nothing in this stub raises GamerLeft or SessionEnded, while XNA raises them when a
        /// gamer leaves and when the session ends.
        /// </summary>
        public event EventHandler<GamerLeftEventArgs> GamerLeft;

        public event EventHandler<GameStartedEventArgs> GameStarted;

        public event EventHandler<GameEndedEventArgs> GameEnded;

        public event EventHandler<NetworkSessionEndedEventArgs> SessionEnded;

        public NetworkGamer FindGamerById(byte gamerId)
        {
            return allGamers.Find(gamer => gamer.Id == gamerId);
        }

        public void StartGame()
        {
            if (SessionState != NetworkSessionState.Lobby)
            {
                throw new InvalidOperationException("The game can start only from the lobby.");
            }
            SessionState = NetworkSessionState.Playing;
            GameStarted?.Invoke(this, new GameStartedEventArgs());
        }

        public void EndGame()
        {
            if (SessionState != NetworkSessionState.Playing)
            {
                throw new InvalidOperationException("Only a game in play can end.");
            }
            SessionState = NetworkSessionState.Lobby;
            foreach (NetworkGamer gamer in allGamers)
            {
                gamer.IsReady = false;
            }
            GameEnded?.Invoke(this, new GameEndedEventArgs());
        }

        // Packets are delivered as they are sent; nothing else arrives on one console.
        public void Update()
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException("NetworkSession");
            }
        }

        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }
            IsDisposed = true;
            foreach (LocalNetworkGamer gamer in localGamers)
            {
                gamer.Leave();
            }
        }
    }
}
