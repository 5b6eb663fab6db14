using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace OD_Online.Tests
{
    /// <summary>
    /// Starts the game as Program.Main does and steps it one frame at a time (SDL's events, then
    /// the game's Update and Draw), with an SDL virtual game controller as player one's gamepad.
    /// </summary>
    static class GameDriver
    {
        const string Sdl = "libSDL2-2.0.so.0";

        [DllImport(Sdl)] static extern int SDL_JoystickAttachVirtual(int type, int axes, int buttons, int hats);
        [DllImport(Sdl)] static extern Guid SDL_JoystickGetDeviceGUID(int deviceIndex);
        [DllImport(Sdl)] static extern void SDL_JoystickGetGUIDString(Guid guid, byte[] text, int length);
        [DllImport(Sdl)] static extern int SDL_GameControllerAddMapping(string mapping);
        [DllImport(Sdl)] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

        // The virtual controller's button and axis numbers, in the order of the mapping below.
        static readonly Buttons[] ButtonOrder =
        {
            Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.Back, Buttons.BigButton, Buttons.Start,
            Buttons.LeftStick, Buttons.RightStick, Buttons.LeftShoulder, Buttons.RightShoulder,
            Buttons.DPadUp, Buttons.DPadDown, Buttons.DPadLeft, Buttons.DPadRight
        };
        public const int LeftX = 0, LeftY = 1, RightX = 2, RightY = 3, LeftTrigger = 4, RightTrigger = 5;

        static IntPtr pad;
        static OutpostDefender started;
        static object platform;
        static MethodInfo pumpEvents;

        public static OutpostDefender Game { get { return Program.MyOutpostDefender; } }

        /// <summary>Starts the game once, as Main does, and runs it to the main menu.</summary>
        public static void ToMainMenu()
        {
            if (started == null || Exited)
            {
                started?.Dispose();
                Start();
            }
            ReleaseAll();
            // A test left elsewhere: back out as a player would (B leaves the lobby's menu).
            for (int i = 0; i < 6 && Program.MyGameState != GameState.DrawMainMenu && Program.MyGameState != GameState.InitializeMainMenu && Program.MyGameState != GameState.LoadContent; i++)
            {
                Press(Program.MyGameState == GameState.DrawNotReadyGameLobby ? Buttons.B : Buttons.Back);
                Frames(20);
            }
            RunUntil(() => Program.MyGameState == GameState.DrawMainMenu, 2000);
        }

        public static bool Exited { get; private set; }

        // Program.Main's setup, with Run replaced by single frames.
        static void Start()
        {
            Program.StopWatch.MyStopWatch = new System.Diagnostics.Stopwatch();
            Program.StopWatch2.MyStopWatch = new System.Diagnostics.Stopwatch();
            Program.MyOutpostDefender = new OutpostDefender();
            Program.MyGamePlayerCollection = new System.Collections.Generic.List<User.Game_Player>();
            Program.MyNpcDifficultyLevel = NpcDifficultyLevel.Rookie;
            Program.MyGameType = GameType.FreeForAll;
            Program.OptionStates.ButtonFire = new OptionState(false);
            Program.OptionStates.LookInversion = new OptionState(false);
            Program.OptionStates.OptionsOff = new OptionState(true);
            Program.OptionStates.OnlineSession = new OptionState(true);
            Program.OptionStates.PlayMusic = new OptionState(true);
            Program.IO.LoadOptions();
            Program.MyGameState = GameState.LoadContent;

            started = Program.MyOutpostDefender;
            Exited = false;
            started.Exiting += (sender, args) => Exited = true;
            // Frames are stepped by hand; the game's logic counts frames, not time.
            started.IsFixedTimeStep = false;
            started.RunOneFrame();
            platform = typeof(Microsoft.Xna.Framework.Game).GetField("Platform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(started);
            pumpEvents = platform.GetType().GetMethod("SdlRunLoop", BindingFlags.NonPublic | BindingFlags.Instance);
            AttachPad();
        }

        static void AttachPad()
        {
            int index = SDL_JoystickAttachVirtual(2, 6, ButtonOrder.Length, 0);
            byte[] guid = new byte[64];
            SDL_JoystickGetGUIDString(SDL_JoystickGetDeviceGUID(index), guid, guid.Length);
            SDL_GameControllerAddMapping(Encoding.ASCII.GetString(guid).TrimEnd('\0') + ",Test Pad,a:b0,b:b1,x:b2,y:b3,back:b4,guide:b5,start:b6,leftstick:b7,rightstick:b8,leftshoulder:b9,rightshoulder:b10,dpup:b11,dpdown:b12,dpleft:b13,dpright:b14,leftx:a0,lefty:a1,rightx:a2,righty:a3,lefttrigger:+a4,righttrigger:+a5,");
            pad = SDL_JoystickOpen(index);
            RunUntil(() => GamePad.GetState(PlayerIndex.One).IsConnected, 10);
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count && !Exited; i++)
            {
                pumpEvents.Invoke(platform, null);
                started.RunOneFrame();
            }
        }

        /// <summary>Steps frames until the condition holds; fails after maxFrames.</summary>
        public static void RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames && !condition(); i++)
            {
                Frames(1);
            }
            Assert.True(condition(), "not reached in " + maxFrames + " frames; state " + Program.MyGameState);
        }

        public static void Hold(Buttons button, bool down)
        {
            SDL_JoystickSetVirtualButton(pad, Array.IndexOf(ButtonOrder, button), (byte)(down ? 1 : 0));
        }

        /// <summary>Presses and releases a button, two frames each.</summary>
        public static void Press(Buttons button)
        {
            Hold(button, true);
            Frames(2);
            Hold(button, false);
            Frames(2);
        }

        /// <summary>Back from the lobby or from play: the game returns to the main menu.</summary>
        public static void LeaveToMainMenu()
        {
            Press(Buttons.Back);
            RunUntil(() => Program.MyGameState == GameState.DrawMainMenu, 10);
        }

        /// <summary>Sets an axis, -1..1 (triggers 0..1, released at 0); SDL's y axes point down.</summary>
        public static void Axis(int axis, float value)
        {
            SDL_JoystickSetVirtualAxis(pad, axis, (short)(value * 32767));
        }

        /// <summary>One of the game's menus, by the name of its property on OutpostDefender.</summary>
        public static Game.Menus.Menu_Selection_Manager Menu(string name)
        {
            return (Game.Menus.Menu_Selection_Manager)typeof(OutpostDefender).GetProperty(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game);
        }

        public static int Highlighted(string menu)
        {
            return Menu(menu).MyMenuSelections.FindIndex(selection => selection.IsHighLighted);
        }

        /// <summary>Moves a menu's highlight with the D-pad to an entry, stays a while and presses A.</summary>
        public static void Choose(string menu, int index, int hoverFrames = 0)
        {
            for (int i = 0; i < 10 && Highlighted(menu) != index; i++)
            {
                Press(Highlighted(menu) < index ? Buttons.DPadDown : Buttons.DPadUp);
            }
            Assert.Equal(index, Highlighted(menu));
            Frames(hoverFrames);
            Press(Buttons.A);
        }

        /// <summary>From the main menu: Host, a game type and a difficulty, to the lobby.</summary>
        public static void HostMatch(int gameType, int difficulty)
        {
            ToMainMenu();
            Choose("MyMainMenuSelectionManager", 1);
            RunUntil(() => Program.MyGameState == GameState.DrawSelectGameType, 100);
            Choose("MyGameTypeSelectionManager", gameType);
            RunUntil(() => Program.MyGameState == GameState.DrawSelectDifficultyLevel, 100);
            Choose("MyDifficultyLevelSelectionManager", difficulty);
            RunUntil(() => Program.MyGameState == GameState.DrawNotReadyGameLobby, 100);
        }

        /// <summary>From the lobby: Ready Up, the scene load and the count-down, to play.</summary>
        public static void ReadyUp()
        {
            Choose("MyGameLobbySelectionManager", 0);
            RunUntil(() => Program.MyGameState == GameState.PlayingGame, 3000);
        }

        public static void ReleaseAll()
        {
            foreach (Buttons button in ButtonOrder)
            {
                Hold(button, false);
            }
            for (int axis = 0; axis < 6; axis++)
            {
                Axis(axis, 0);
            }
        }
    }
}
