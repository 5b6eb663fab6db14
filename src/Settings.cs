namespace OD_Online
{
    /// <summary>
    /// The Team value defines the Team A Index.  It is used to index enumerations and arrays.
    /// </summary>
    public enum Team { ATeam, BTeam, Length }

    #region PICK UP

    /// <summary>
    /// The Fuel value defines the Fuel Index.  It is used to index enumerations and arrays.
    /// </summary>
    public enum RefillingZoneType { Fuel, TrackingMissile, LaserBeam, Health, Length }

    #endregion

    #region NPCS

    /// <summary>
    /// The NpcDifficultyLevel value defines the None Index.  It is used to index enumerations and arrays.
    /// </summary>
    public enum NpcDifficultyLevel { None, NewRecruit, Rookie, Experienced, Adept, Elite, Valiant }
    
    #region MISSILES

    /// <summary>
    /// The MissileState value defines the Dormant Index.  It is used to index enumerations and arrays.
    /// </summary>
    public enum MissileState { Dormant, Arming, Targeting, ClearingBarrel, Hunting, Exploding, Expired }

    #endregion

    #endregion

    #region MAIN GAME LOOP

    /// <summary>
    /// The MissionFailureType value defines the None Index.  It is used to index enumerations and arrays.
    /// </summary>
    public enum MissionFailureType { None, DeathByCollision, FuelDepleted, DefeatByAlien, DefeatByRival, OutOfBounds }

    #region SERVER SETTINGS

    #region GAME TYPE

    /// <summary>
    /// The GameType value defines the Cooperative Index.  It is used to index the session properties
    /// and settings enumerations.
    /// </summary>
    public enum GameType { Cooperative, TeamDeathMatch, FreeForAll, None }

    #endregion

    /// <summary>
    /// The SessionProperties value defines the GameType Index.  It is used to index enumerations
    /// associated with session properties.
    /// </summary>
    public enum SessionProperties { GameType, DifficultyLevel }

    #endregion

    #region VISUALS

    /// <summary>
    /// The GameState value defines the LoadContent Index.  It is used to index enumerations and arrays.
    /// </summary>
    public enum GameState
    {
        //In Game States
        LoadContent, 
        /// <summary>
        /// The order of the states is the order of their values. Inserting a state in the middle
        /// shifts every value after it.
        /// </summary>
        InitializeMainMenu, DrawMainMenu,
        CreateHost, CreateJoin,
        InitializeOptionsMenu, DrawOptionsMenu,
        InitializeSelectGameType, DrawSelectGameType,
        CreateCooperative, CreateFreeForAll, CreateTeamDeathMatch,
        InitializeSelectDifficultyLevel, DrawSelectDifficultyLevel,
        CreateNewRecruit, CreateRookie, CreateExperienced, CreateAdept, CreateElite, CreateValiant,
        CreatingGameMatch, FindGameMatch,
        /// <summary>
        /// These lobby states are never shown on screen.
        /// </summary>
        InitializeGameLobby, DrawNotReadyGameLobby, DrawReadyBeforeLoadScene, // Never Show
        /// <summary>
        /// These states come after the in-game content has been loaded.
        /// </summary>
        FirstSceneLoad, DrawGameLobbySceneLoaded, CountDown, //After In Game Content is Loaded
        /// <summary>
        /// The error and exit states come after PlayingGame.
        /// </summary>
        PlayingGame, JoinGameError, CreateGameError, SceneIOError, ExitGame
    }

    /// <summary>
    /// The LockedOnLevel value defines the None Index.  It is used to index enumerations and arrays.
    /// </summary>
    public enum LockedOnLevel { None, Level1, Level2, Level3, CanFire }

    #endregion

    #endregion
}
