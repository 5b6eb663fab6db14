// Stand-in for XNA 4.0's Microsoft.Xna.Framework.GamerServices (the console's sign-in and profile
// service), which MonoGame does not have. One console, one local profile: the component signs in a
// gamer at PlayerIndex.One, and only the members the game calls are here. Guide.IsTrialMode is the
// purchase check and always answers unpaid.
using System;
using Microsoft.Xna.Framework;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum GamerPrivilegeSetting
    {
        Blocked,
        Everyone
    }

    public class GamerPrivileges
    {
        public bool AllowOnlineSessions { get { return true; } }

        public GamerPrivilegeSetting AllowCommunication { get { return GamerPrivilegeSetting.Everyone; } }
    }

    public abstract class Gamer
    {
        static readonly SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        public static SignedInGamerCollection SignedInGamers { get { return signedInGamers; } }

        protected Gamer(string gamertag)
        {
            Gamertag = gamertag;
        }

        public string Gamertag { get; private set; }

        public object Tag { get; set; }

        public bool IsDisposed { get; protected set; }
    }

    public class SignedInGamer : Gamer
    {
        internal SignedInGamer(PlayerIndex playerIndex, string gamertag)
            : base(gamertag)
        {
            PlayerIndex = playerIndex;
            Privileges = new GamerPrivileges();
        }

        public PlayerIndex PlayerIndex { get; private set; }

        public GamerPrivileges Privileges { get; private set; }

        // A local profile: not a guest, and not signed in to an online service.
        public bool IsGuest { get { return false; } }

        public bool IsSignedInToLive { get { return false; } }
    }

    public class SignedInGamerCollection
    {
        readonly SignedInGamer[] gamers = new SignedInGamer[4];

        public SignedInGamer this[PlayerIndex index]
        {
            get { return gamers[(int)index]; }
        }

        // Signs the console's local profile in at the given index, once.
        internal void SignIn(PlayerIndex index)
        {
            if (gamers[(int)index] == null)
            {
                gamers[(int)index] = new SignedInGamer(index, "Player" + ((int)index + 1));
            }
        }
    }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
            Gamer.SignedInGamers.SignIn(PlayerIndex.One);
        }
    }

    public static class GamerServicesDispatcher
    {
        // Nothing is pending on one console.
        public static void Update()
        {
        }
    }

    public static class Guide
    {
        // No system overlay is ever shown.
        public static bool IsVisible { get { return false; } }

        // Unpaid, always.
        public static bool IsTrialMode { get { return true; } }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            Gamer.SignedInGamers.SignIn(PlayerIndex.One);
        }
    }
}
