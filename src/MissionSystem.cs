/*
 * Tracks a single active mission per level and stores the level and that mission's progress in
 * PlayerPrefs. The constructor restores the saved level, rebuilds that level's mission from the
 * table in InitMission, and then loads its saved progress. Gameplay code reports events through
 * the public event methods. An event counts only when it matches the current mission's type, and
 * each counted event checks for completion, which fires OnMissionCompleted once. EndTurn settles a
 * game: a completed mission levels up, an unfinished one-game mission has its progress reset, and
 * progress is saved in both cases. Both PlayerPrefs keys are shared by every level, so whichever
 * mission is current owns them.
 */
using UnityEngine;

public class MissionSystem 
{
    /// <summary>
    /// Takes no arguments, so a subscriber reads the finished mission's details through the getters
    /// on this class.
    /// </summary>
    public delegate void OnMissionCompletedDelegate();
    /// <summary>
    /// Public multicast field invoked from CheckForMissionCompleted after a null check, at most
    /// once per Mission instance because of the IsSentCompletedMessage flag.
    /// </summary>
    public OnMissionCompletedDelegate OnMissionCompleted;

    /// <summary>
    /// Highest level with an entry in InitMission. EndTurn and EndTurnLevelUpOnly refuse to level
    /// up once currentLevel exceeds it, so normal play stops at the no_mission entry for level 151.
    /// </summary>
    public const int MAX_LEVEL = 150;

    /// <summary>
    /// Holds one mission's goal (type, target, and whether it must be met within one game) plus its
    /// running progress. The description text is built once in the constructor from those three
    /// values.
    /// </summary>
    class Mission
    {
        eMissionType type;
        int target;
        /// <summary>
        /// A float so that seconds of play time can accumulate; count events add 1 and score events
        /// add their delta.
        /// </summary>
        float progress;
        /// <summary>
        /// When true, progress that has not reached the target is wiped at the end of each game
        /// through EndTurn.
        /// </summary>
        bool inOneGame;
        /// <summary>
        /// Lives only in memory and is not written by Save, so a newly constructed Mission always
        /// starts with it false.
        /// </summary>
        bool isSentCompletedMessage;

        /// <summary>
        /// Filled by SetDescription during construction and not changed afterwards.
        /// </summary>
        string description = string.Empty;

        /// <summary>
        /// Progress starts at 0, so code resuming a saved mission must call Load after constructing
        /// it, as the MissionSystem constructor does.
        /// </summary>
        public Mission(eMissionType _type, int _target, bool _inOneGame)
        {
            type = _type;
            target = _target;
            inOneGame = _inOneGame;
            progress = 0;

            // Must run after the fields above are assigned, because the text depends on type,
            // target and inOneGame.
            SetDescription();
        }

        public eMissionType Type
        {
            get
            {
                return type;
            }
        }

        public int Target
        {
            get
            {
                return target;
            }
        }

        public float Progress
        {
            get
            {
                return progress;
            }
        }

        public bool InOneGame
        {
            get
            {
                return inOneGame;
            }
        }

        /// <summary>
        /// Set by CheckForMissionCompleted so the completion callback fires once per Mission
        /// instance.
        /// </summary>
        public bool IsSentCompletedMessage
        {
            get
            {
                return isSentCompletedMessage;
            }
            set
            {
                isSentCompletedMessage = value;
            }
        }

        /// <summary>
        /// Keeps the highest value ever reported instead of adding. A chain of 4 followed by a
        /// chain of 2 leaves progress at 4. Used for consecutive-perfect missions, where the caller
        /// passes the current chain length.
        /// </summary>
        public virtual void SetProgress(float _progress)
        {
            progress = Mathf.Max(_progress, progress);
        }

        /// <summary>
        /// Accumulates counts, score deltas or seconds with no upper cap. For example, a target of
        /// 5 zones needs five calls of 1.
        /// </summary>
        public virtual void AddToProgress(float _progress)
        {
            progress += _progress;
        }

        /// <summary>
        /// Compares float progress with the int target. A time mission with target 15 completes
        /// once accumulated seconds reach 15.0, and a target of 0 counts as complete from the
        /// start.
        /// </summary>
        public virtual bool IsCompleted()
        {
            return progress >= target;
        }

        /// <summary>
        /// Resets only missions bound to a single game; cumulative missions keep their progress
        /// from one game to the next.
        /// </summary>
        public virtual void EndTurn()
        {
            if(inOneGame)
            {
                progress = 0;
            }
        }

        /// <summary>
        /// Every mission writes to the same key, so only the current mission's progress survives.
        /// LevelUp relies on this by saving the new mission's 0.
        /// </summary>
        public virtual void Save()
        {
            PlayerPrefs.SetFloat("msnpr", progress);
        }

        /// <summary>
        /// The default of 0 covers a first launch with no saved key.
        /// </summary>
        public virtual void Load()
        {
            progress = PlayerPrefs.GetFloat("msnpr", 0);
        }

        /// <summary>
        /// Chooses wording from type, target and inOneGame. For several branches the flag is
        /// ignored; for example, hit_x_walls with target 1 reads the same whatever inOneGame is.
        /// </summary>
        protected virtual void SetDescription()
        {
            switch (type)
            {
                case eMissionType.have_x_score:
                    if (inOneGame)
                    {
                        description = "Score " + target + " points in one game.";
                    }
                    else
                    {
                        description = "Score " + target + " points total.";
                    }
                    break;

                case eMissionType.hit_x_walls:
                    // Targets 1 and 2 get worded forms and anything else shows the number. Target
                    // 1 ignores inOneGame.
                    if (target == 1)
                    {
                        description = "Hit the wall once.";
                    }
                    else if (target == 2)
                    {
                        if (inOneGame)
                        {
                            description = "Hit the wall twice in one game.";
                        }
                        else
                        {
                            description = "Hit the wall twice total.";
                        }
                    }
                    else
                    {
                        if (inOneGame)
                        {
                            description = "Hit the wall " + target + " times in one game.";
                        }
                        else
                        {
                            description = "Hit the wall " + target + " times total.";
                        }
                    }
                    break;

                case eMissionType.hit_x_zones:
                    if (inOneGame)
                    {
                        description = "Land on " + target + " zones in one game.";
                    }
                    else
                    {
                        description = "Land on " + target + " zones total.";
                    }
                    break;

                // There is no one-game variant of this wording; the chain length reported through
                // SetProgress is what counts.
                case eMissionType.make_x_consecutive_perfects:
                    description = "Make " + target + " consecutive perfect shots.";
                    break;

                case eMissionType.make_x_perfects:
                    // Target 1 uses fixed wording regardless of inOneGame.
                    if (target == 1)
                    {
                        description = "Make 1 perfect shot.";
                    }
                    else
                    {
                        if (inOneGame)
                        {
                            description = "Make " + target + " perfect shots in one game.";
                        }
                        else
                        {
                            description = "Make " + target + " perfect shots total.";
                        }
                    }
                    break;

                case eMissionType.play_x_seconds:
                    if (inOneGame)
                    {
                        description = "Play " + target + " seconds in one game.";
                    }
                    else
                    {
                        description = "Play " + target + " seconds total.";
                    }
                    break;

                // Only target 2 has its own wording, and inOneGame never changes this text.
                case eMissionType.play_x_times:
                    if (target == 2)
                    {
                        description = "Play twice.";
                    }
                    else
                    {
                        description = "Play " + target + " times.";
                    }
                    break;

                case eMissionType.skip_x_zone:
                    // Target 1 uses fixed wording regardless of inOneGame.
                    if (target == 1)
                    {
                        description = "Skip 1 zone";
                    }
                    else
                    {
                        if (inOneGame)
                        {
                            description = "Skip " + target + " zones in one game.";
                        }
                        else
                        {
                            description = "Skip " + target + " zones.";
                        }
                    }
                    break;

                case eMissionType.use_x_continue:
                    // Same pattern as hit_x_walls: targets 1 and 2 are worded, and target 1
                    // ignores inOneGame.
                    if (target == 1)
                    {
                        description = "Continue your match once.";
                    }
                    else if (target == 2)
                    {
                        if (inOneGame)
                        {
                            description = "Continue your match twice in one game.";
                        }
                        else
                        {
                            description = "Continue your match twice.";
                        }
                    }
                    else
                    {
                        if (inOneGame)
                        {
                            description = "Continue your match " + target + " times in one game.";
                        }
                        else
                        {
                            description = "Continue your match " + target + " times.";
                        }
                    }
                    break;

                case eMissionType.make_x_firstzone_perfects:
                    // Always phrased cumulatively; inOneGame does not change the text for any
                    // target.
                    if(target == 1)
                    {
                        description = "Make your first shot perfect.";
                    }
                    else if(target == 2)
                    {
                        description = "Make your first shot perfect twice.";
                    }
                    else
                    {
                        description = "Make your first shot perfect " + target + " times.";
                    }
                    break;

                // InitMission uses this type for levels outside its table, with target 0. No event
                // method matches it, so its progress never changes.
                case eMissionType.no_mission:
                    description = "More missions are coming soon...";
                    break;

                // Reached only by an eMissionType value not handled by the cases above.
                default:
                    description = "No description found";
                    break;
            }
        }

        public virtual string GetDescription()
        {
            return description;
        }
    }

    /// <summary>
    /// Starts at 1 and is persisted under "msncl". It can reach MAX_LEVEL + 1, where InitMission
    /// returns the no_mission entry.
    /// </summary>
    int currentLevel;

    /// <summary>
    /// The only live Mission. Every event method, getter and save goes through it, and LevelUp
    /// replaces it.
    /// </summary>
    Mission currentMission;

    public int CurrentLevel
    {
        get
        {
            return currentLevel;
        }
    }

    /// <summary>
    /// Restores state in a fixed order: level first, then the mission built for that level, then
    /// its progress. Load has to follow InitMission because the Mission constructor sets progress
    /// to 0.
    /// </summary>
    public MissionSystem()
    {
        // The default of 1 starts a new player at the first table entry.
        currentLevel = PlayerPrefs.GetInt("msncl", 1);
        currentMission = InitMission(currentLevel);
        currentMission.Load();
    }

    /// <summary>
    /// Maps a level to a newly built Mission with zero progress and saves nothing. Because of that,
    /// the preview getters below can call it for any level without touching the current mission.
    /// </summary>
    Mission InitMission(int _currentLevel)
    {
        // Logs on every call, including the preview calls from GetMissionDescription and
        // GetMissionTarget.
        Debug.Log("Init mission " + _currentLevel);

        Mission newMission = null;

        // Each case supplies (type, target, inOneGame). For example, level 5 asks for 4 points
        // within one game, while level 2 asks for 3 points across all games. Some goals repeat:
        // levels 94, 108, 127, 137 and 147 all ask for five consecutive perfects in one game.
        switch(_currentLevel)
        {
            case 1:
                newMission = new Mission(eMissionType.play_x_times, 2, false);
                break;
            case 2:
                newMission = new Mission(eMissionType.have_x_score, 3, false);
                break;
            case 3:
                newMission = new Mission(eMissionType.hit_x_zones, 5, false);
                break;
            case 4:
                newMission = new Mission(eMissionType.make_x_perfects, 1, false);
                break;
            case 5:
                newMission = new Mission(eMissionType.have_x_score, 4, true);
                break;
            case 6:
                newMission = new Mission(eMissionType.use_x_continue, 1, false);
                break;
            case 7:
                newMission = new Mission(eMissionType.have_x_score, 15, false);
                break;
            case 8:
                newMission = new Mission(eMissionType.play_x_times, 3, false);
                break;
            case 9:
                newMission = new Mission(eMissionType.play_x_seconds, 15, true);
                break;
            case 10:
                newMission = new Mission(eMissionType.hit_x_zones, 5, true);
                break;
            case 11:
                newMission = new Mission(eMissionType.play_x_seconds, 60, false);
                break;
            case 12:
                newMission = new Mission(eMissionType.hit_x_walls, 1, false);
                break;
            case 13:
                newMission = new Mission(eMissionType.make_x_perfects, 3, false);
                break;
            case 14:
                newMission = new Mission(eMissionType.have_x_score, 15, true);
                break;
            case 15:
                newMission = new Mission(eMissionType.hit_x_zones, 17, false);
                break;
            case 16:
                newMission = new Mission(eMissionType.make_x_perfects, 2, true);
                break;
            case 17:
                newMission = new Mission(eMissionType.use_x_continue, 2, false);
                break;
            case 18:
                newMission = new Mission(eMissionType.have_x_score, 40, false);
                break;
            case 19:
                newMission = new Mission(eMissionType.play_x_seconds, 110, false);
                break;
            case 20:
                newMission = new Mission(eMissionType.play_x_times, 4, false);
                break;
            case 21:
                newMission = new Mission(eMissionType.make_x_perfects, 6, false);
                break;
            case 22:
                newMission = new Mission(eMissionType.hit_x_zones, 7, true);
                break;
            case 23:
                newMission = new Mission(eMissionType.hit_x_walls, 3, false);
                break;
            case 24:
                newMission = new Mission(eMissionType.play_x_times, 3, false);
                break;
            case 25:
                newMission = new Mission(eMissionType.play_x_seconds, 160, false);
                break;
            case 26:
                newMission = new Mission(eMissionType.use_x_continue, 2, true);
                break;
            case 27:
                // First skip mission. With target 1 its description does not depend on inOneGame.
                newMission = new Mission(eMissionType.skip_x_zone, 1, false);
                break;
            case 28:
                newMission = new Mission(eMissionType.have_x_score, 70, false);
                break;
            case 29:
                // First first-zone-perfect mission; FirstZonePerfect adds 1 per qualifying game
                // start.
                newMission = new Mission(eMissionType.make_x_firstzone_perfects, 1, false);
                break;
            case 30:
                newMission = new Mission(eMissionType.make_x_perfects, 3, true);
                break;
            case 31: 
                newMission = new Mission(eMissionType.hit_x_zones, 35, false);
                break;
            case 32:
                newMission = new Mission(eMissionType.use_x_continue, 4, false);
                break;
            case 33:
                newMission = new Mission(eMissionType.play_x_seconds, 25, true);
                break;
            case 34:
                newMission = new Mission(eMissionType.play_x_times, 4, false);
                break;
            case 35:
                newMission = new Mission(eMissionType.have_x_score, 30, true);
                break;
            case 36:
                newMission = new Mission(eMissionType.make_x_perfects, 6, false);
                break;
            case 37:
                newMission = new Mission(eMissionType.hit_x_walls, 2, true);
                break;
            case 38:
                newMission = new Mission(eMissionType.play_x_seconds, 72, false);
                break;
            case 39:
                newMission = new Mission(eMissionType.make_x_firstzone_perfects, 2, false);
                break;
            case 40:
                newMission = new Mission(eMissionType.play_x_times, 5, false);
                break;
            case 41:
                newMission = new Mission(eMissionType.use_x_continue, 5, false);
                break;
            case 42:
                newMission = new Mission(eMissionType.skip_x_zone, 1, false);
                break;
            case 43:
                newMission = new Mission(eMissionType.hit_x_zones, 11, true);
                break;
            case 44:
                newMission = new Mission(eMissionType.make_x_perfects, 8, false);
                break;
            case 45:
                newMission = new Mission(eMissionType.hit_x_walls, 5, false);
                break;
            case 46:
                newMission = new Mission(eMissionType.make_x_firstzone_perfects, 3, false);
                break;
            case 47:
                newMission = new Mission(eMissionType.play_x_seconds, 35, false);
                break;
            case 48:
                newMission = new Mission(eMissionType.have_x_score, 120, false);
                break;
            case 49:
                newMission = new Mission(eMissionType.play_x_times, 5, false);
                break;
            case 50:
                // First consecutive-perfect mission. Its progress comes from SetProgress, so the
                // best chain counts, not a sum of chains. Being one-game, the best chain is
                // cleared at the end of an unfinished game.
                newMission = new Mission(eMissionType.make_x_consecutive_perfects, 2, true);
                break;
            case 51: 
                newMission = new Mission(eMissionType.skip_x_zone, 2, false);
                break;
            case 52: 
                newMission = new Mission(eMissionType.use_x_continue, 3, true);
                break;
            case 53: 
                newMission = new Mission(eMissionType.have_x_score, 35, true);
                break;
            case 54: 
                newMission = new Mission(eMissionType.hit_x_zones, 40, false);
                break;
            case 55: 
                newMission = new Mission(eMissionType.make_x_firstzone_perfects, 4, false);
                break;
            case 56: 
                newMission = new Mission(eMissionType.hit_x_zones, 10, true);
                break;
            case 57: 
                newMission = new Mission(eMissionType.make_x_perfects, 10, false);
                break;
            case 58: 
                newMission = new Mission(eMissionType.have_x_score, 135, false);
                break;
            case 59: 
                newMission = new Mission(eMissionType.play_x_times, 4, false);
                break;
            case 60: 
                newMission = new Mission(eMissionType.hit_x_zones, 15, true);
                break;
            case 61: 
                 newMission = new Mission(eMissionType.use_x_continue, 5, false);
                break;
            case 62: 
                newMission = new Mission(eMissionType.hit_x_walls, 3, true);
                break;
            case 63: 
                newMission = new Mission(eMissionType.make_x_firstzone_perfects, 4, false);
                break;
            case 64: 
                newMission = new Mission(eMissionType.make_x_consecutive_perfects, 2, true);
                break;
            case 65: 
                newMission = new Mission(eMissionType.play_x_seconds, 45, true);
                break;
            case 66: 
                newMission = new Mission(eMissionType.have_x_score, 25, true);
                break;
            case 67: 
                newMission = new Mission(eMissionType.make_x_perfects, 5, true);
                break;
            case 68: 
                newMission = new Mission(eMissionType.make_x_firstzone_perfects, 5, false);
                break;
            case 69: 
                newMission = new Mission(eMissionType.skip_x_zone, 3, false);
                break;
            case 70: 
                newMission = new Mission(eMissionType.hit_x_zones, 50, false);
                break;
            case 71: 
                newMission = new Mission(eMissionType.make_x_perfects, 20, false);
                break;
            case 72: 
                newMission = new Mission(eMissionType.play_x_seconds, 25, true);
                break;
            case 73: 
                newMission = new Mission(eMissionType.hit_x_walls, 5, false);
                break;
            case 74: 
                newMission = new Mission(eMissionType.make_x_perfects, 7, true);
                break;
            case 75: 
                newMission = new Mission(eMissionType.hit_x_zones, 25, true);
                break;
            case 76: 
                newMission = new Mission(eMissionType.play_x_times, 5, false);
                break;
            case 77: 
                newMission = new Mission(eMissionType.have_x_score, 40, true);
                break;
            case 78: 
                newMission = new Mission(eMissionType.use_x_continue, 5, false);
                break;
            case 79: 
                newMission = new Mission(eMissionType.play_x_times, 2, false);
                break;
            case 80: 
                newMission = new Mission(eMissionType.make_x_consecutive_perfects, 3, true);
                break;
            case 81: 
                newMission = new Mission(eMissionType.make_x_firstzone_perfects, 8, false);
                break;
            case 82: 
                newMission = new Mission(eMissionType.hit_x_zones, 35, true);
                break;
            case 83: 
                newMission = new Mission(eMissionType.hit_x_walls, 6, false);
                break;
            case 84: 
                newMission = new Mission(eMissionType.skip_x_zone, 5, false);
                break;
            case 85: 
                newMission = new Mission(eMissionType.make_x_perfects, 30, false);
                break;
            case 86: 
                newMission = new Mission(eMissionType.use_x_continue, 4, true);
                break;
            case 87: 
                newMission = new Mission(eMissionType.hit_x_zones, 75, false);
                break;
            case 88: 
                newMission = new Mission(eMissionType.have_x_score, 50, true);
                break;
            case 89: 
                newMission = new Mission(eMissionType.play_x_seconds, 15, true);
                break;
            case 90: 
                newMission = new Mission(eMissionType.make_x_firstzone_perfects, 10, false);
                break;
            case 91: 
                // Cumulative score goal: with inOneGame false, EndTurn keeps progress, so
                // ScoreReached deltas from every game add up toward 600.
                newMission = new Mission(eMissionType.have_x_score, 600, false);
                break;
            case 92: 
                newMission = new Mission(eMissionType.hit_x_walls, 5, true);
                break;
            case 93: 
                newMission = new Mission(eMissionType.hit_x_zones, 45, true);
                break;
            case 94: 
                newMission = new Mission(eMissionType.make_x_consecutive_perfects, 5, true);
                break;
            case 95: 
                newMission = new Mission(eMissionType.have_x_score, 65, true);
                break;
            case 96: 
                newMission = new Mission(eMissionType.use_x_continue, 6, false);
                break;
            case 97: 
                newMission = new Mission(eMissionType.skip_x_zone, 4, true);
                break;
            case 98: 
                newMission = new Mission(eMissionType.hit_x_zones, 200, false);
                break;
            case 99: 
                newMission = new Mission(eMissionType.make_x_perfects, 10, true);
                break;
            case 100: 
                newMission = new Mission(eMissionType.have_x_score, 100, true);
                break;
            case 101: 
                newMission = new Mission(eMissionType.hit_x_zones, 50, true);
                break;
            case 102: 
                newMission = new Mission(eMissionType.make_x_perfects, 13, true);
                break;
            case 103: 
                newMission = new Mission(eMissionType.have_x_score, 65, true);
                break;
            case 104: 
                newMission = new Mission(eMissionType.hit_x_walls, 9, false);
                break;
            case 105: 
                newMission = new Mission(eMissionType.make_x_firstzone_perfects, 6, false);
                break;
            case 106: 
                newMission = new Mission(eMissionType.skip_x_zone, 8, false);
                break;
            case 107: 
                newMission = new Mission(eMissionType.hit_x_zones, 45, true);
                break;
            case 108: 
                newMission = new Mission(eMissionType.make_x_consecutive_perfects, 5, true);
                break;
            case 109: 
                newMission = new Mission(eMissionType.have_x_score, 750, false);
                break;
            case 110: 
                newMission = new Mission(eMissionType.hit_x_walls, 6, true);
                break;
            case 111: 
                newMission = new Mission(eMissionType.skip_x_zone, 5, true);
                break;
            case 112: 
                newMission = new Mission(eMissionType.make_x_perfects, 50, false);
                break;
            case 113: 
                newMission = new Mission(eMissionType.hit_x_zones, 50, true);
                break;
            case 114: 
                newMission = new Mission(eMissionType.have_x_score, 75, true);
                break;
            case 115: 
                newMission = new Mission(eMissionType.make_x_perfects, 17, true);
                break;
            case 116: 
                newMission = new Mission(eMissionType.use_x_continue, 15, false);
                break;
            case 117: 
                newMission = new Mission(eMissionType.have_x_score, 1000, false);
                break;
            case 118: 
                newMission = new Mission(eMissionType.make_x_perfects, 23, true);
                break;
            case 119: 
                newMission = new Mission(eMissionType.hit_x_zones, 300, false);
                break;
            case 120: 
                newMission = new Mission(eMissionType.have_x_score, 100, true);
                break;
            case 121: 
                newMission = new Mission(eMissionType.hit_x_walls, 7, true);
                break;
            case 122: 
                newMission = new Mission(eMissionType.skip_x_zone, 6, true);
                break;
            case 123: 
                newMission = new Mission(eMissionType.make_x_firstzone_perfects, 5, false);
                break;
            case 124: 
                newMission = new Mission(eMissionType.play_x_seconds, 60, true);
                break;
            case 125: 
                newMission = new Mission(eMissionType.make_x_perfects, 25, true);
                break;
            case 126: 
                newMission = new Mission(eMissionType.hit_x_zones, 50, true);
                break;
            case 127: 
                newMission = new Mission(eMissionType.make_x_consecutive_perfects, 5, true);
                break;
            case 128: 
                newMission = new Mission(eMissionType.play_x_times, 7, false);
                break;
            case 129: 
                newMission = new Mission(eMissionType.use_x_continue, 10, false);
                break;
            case 130: 
                newMission = new Mission(eMissionType.hit_x_zones, 400, false);
                break;
            case 131: 
                newMission = new Mission(eMissionType.hit_x_walls, 8, true);
                break;
            case 132: 
                newMission = new Mission(eMissionType.make_x_firstzone_perfects, 8, false);
                break;
            case 133: 
                newMission = new Mission(eMissionType.play_x_seconds, 45, true);
                break;
            case 134: 
                newMission = new Mission(eMissionType.skip_x_zone, 7, true);
                break;
            case 135: 
                newMission = new Mission(eMissionType.make_x_perfects, 27, true);
                break;
            case 136: 
                newMission = new Mission(eMissionType.play_x_times, 8, false);
                break;
            case 137: 
                newMission = new Mission(eMissionType.make_x_consecutive_perfects, 5, true);
                break;
            case 138: 
                newMission = new Mission(eMissionType.hit_x_zones, 75, true);
                break;
            case 139: 
                newMission = new Mission(eMissionType.use_x_continue, 15, false);
                break;
            case 140: 
                newMission = new Mission(eMissionType.have_x_score, 1250, false);
                break;
            case 141: 
                newMission = new Mission(eMissionType.make_x_perfects, 30, true);
                break;
            case 142: 
                newMission = new Mission(eMissionType.skip_x_zone, 7, true);
                break;
            case 143: 
                newMission = new Mission(eMissionType.hit_x_walls, 10, true);
                break;
            case 144: 
                newMission = new Mission(eMissionType.make_x_firstzone_perfects, 10, false);
                break;
            case 145: 
                newMission = new Mission(eMissionType.play_x_seconds, 75, true);
                break;
            case 146: 
                newMission = new Mission(eMissionType.hit_x_zones, 100, true);
                break;
            case 147: 
                newMission = new Mission(eMissionType.make_x_consecutive_perfects, 5, true);
                break;
            case 148: 
                newMission = new Mission(eMissionType.make_x_perfects, 33, true);
                break;
            case 149: 
                newMission = new Mission(eMissionType.have_x_score, 1500, false);
                break;
            case 150: 
                newMission = new Mission(eMissionType.hit_x_zones, 500, false);
                break;

            // Also catches 0 and negative levels. Target 0 makes IsCompleted true at once, and
            // inOneGame true means EndTurn keeps resetting progress that no event ever changes.
            default: //For lvl > 150
                newMission = new Mission(eMissionType.no_mission, 0, true);
                break;
        }

        return newMission;
    }

    //------------------------------------------------
    public void IncreasePlayCount()
    {
        // Counts one game and is ignored unless the current mission is play_x_times. Completion is
        // checked immediately, so the callback can fire mid-game, but the level-up itself waits
        // for EndTurn.
        if (currentMission.Type == eMissionType.play_x_times)
        {
            currentMission.AddToProgress(1);

            CheckForMissionCompleted();
        }
    }

    /// <summary>
    /// For example, level 3 (5 zones in total) completes on the fifth call, which may be spread
    /// over several games.
    /// </summary>
    public void ZoneHit()
    {
        if (currentMission.Type == eMissionType.hit_x_zones)
        {
            currentMission.AddToProgress(1);

            CheckForMissionCompleted();
        }
    }

    /// <summary>
    /// Counts one perfect shot; level 4 completes on the first call.
    /// </summary>
    public void PerfectMade()
    {
        if (currentMission.Type == eMissionType.make_x_perfects)
        {
            currentMission.AddToProgress(1);

            CheckForMissionCompleted();
        }
    }

    /// <summary>
    /// Counts one wall hit; level 37 needs two calls within the same game, or EndTurn resets the
    /// count.
    /// </summary>
    public void WallHit()
    {
        if (currentMission.Type == eMissionType.hit_x_walls)
        {
            currentMission.AddToProgress(1);

            CheckForMissionCompleted();
        }
    }

    /// <summary>
    /// Adds the score gained, not the total. Level 5 (4 points in one game) completes after deltas
    /// 1, 2 and 1 in one game. If that game ends at 3, EndTurn resets progress to 0.
    /// </summary>
    public void ScoreReached(int deltaScore)
    {
        if (currentMission.Type == eMissionType.have_x_score)
        {
            currentMission.AddToProgress(deltaScore);

            CheckForMissionCompleted();
        }
    }

    /// <summary>
    /// Counts one continue; for one-game entries such as level 26, both continues must happen
    /// before the game ends.
    /// </summary>
    public void ContinueUsed()
    {
        if (currentMission.Type == eMissionType.use_x_continue)
        {
            currentMission.AddToProgress(1);

            CheckForMissionCompleted();
        }
    }

    /// <summary>
    /// Adds elapsed seconds as a float. For level 9 (15 seconds in one game), calls adding 0.5 each
    /// complete the mission on the 30th call.
    /// </summary>
    public void IncreasePlayTime(float deltaTime)
    {
        if (currentMission.Type == eMissionType.play_x_seconds)
        {
            currentMission.AddToProgress(deltaTime);

            CheckForMissionCompleted();
        }
    }

    /// <summary>
    /// Receives the current chain length rather than an increment. SetProgress keeps the maximum,
    /// so breaking a chain never lowers progress.
    /// </summary>
    public void ConsecutivePerfectsMade(int chain)
    {
        if (currentMission.Type == eMissionType.make_x_consecutive_perfects)
        {
            currentMission.SetProgress(chain);

            CheckForMissionCompleted();
        }
    }

    /// <summary>
    /// Counts one skipped zone; level 51 needs two across any number of games.
    /// </summary>
    public void ZoneSkipped()
    {
        if (currentMission.Type == eMissionType.skip_x_zone)
        {
            currentMission.AddToProgress(1);

            CheckForMissionCompleted();
        }
    }

    /// <summary>
    /// Counts one perfect first shot; level 39 completes on the second call across any games.
    /// </summary>
    public void FirstZonePerfect()
    {
        if (currentMission.Type == eMissionType.make_x_firstzone_perfects)
        {
            currentMission.AddToProgress(1);

            CheckForMissionCompleted();
        }
    }

    //-------------------------------------------------------------
    public void EndTurn()
    {
        // Levels up only while currentLevel is at most MAX_LEVEL, so a completed no_mission at
        // level 151 never advances. A completed mission is never reset here even when it is
        // one-game; LevelUp replaces it instead.
        if (currentLevel <= MAX_LEVEL && currentMission.IsCompleted())
        {
            LevelUp();
        }
        else
        {
            // This repeats the inOneGame test that Mission.EndTurn also makes, so cumulative
            // missions keep their progress.
            if(currentMission.InOneGame)
            {
                currentMission.EndTurn();
            }
        }

        // Saves after either branch. After LevelUp this rewrites the new mission's 0; otherwise it
        // stores the kept or reset value.
        currentMission.Save();
    }

    /// <summary>
    /// Advances without checking completion or MAX_LEVEL, so the caller decides when a level-up is
    /// allowed.
    /// </summary>
    public void LevelUp()
    {
        currentLevel++;
        // The level is saved before the mission is swapped, so a restart resumes at the new level.
        PlayerPrefs.SetInt("msncl", currentLevel);

        // The new Mission starts with IsSentCompletedMessage false, so its own completion can be
        // reported.
        currentMission = InitMission(currentLevel);
        // Overwrites the shared progress key with 0. Without this, the next launch would load the
        // previous mission's progress into the new one.
        currentMission.Save();
    }

    /// <summary>
    /// Fires the callback the first time progress meets the target; later events that keep it
    /// complete do not fire it again. It never levels up itself; that waits for EndTurn,
    /// EndTurnLevelUpOnly, or a direct call to LevelUp or SkipMission.
    /// </summary>
    void CheckForMissionCompleted()
    {
        if(currentMission.IsSentCompletedMessage == false && currentMission.IsCompleted())
        {
            if(OnMissionCompleted != null)
            {
                OnMissionCompleted();
            }

            // The flag is set after the callback runs. Progress is saved immediately, so a
            // completed one-game mission reloads as complete and levels up at the next EndTurn.
            currentMission.IsSentCompletedMessage = true;
            currentMission.Save();
        }
    }

    /// <summary>
    /// Persists progress without settling the turn; nothing is reset and no level-up happens.
    /// </summary>
    public void SaveMissionProgress()
    {
        currentMission.Save();
    }

    /// <summary>
    /// Returns text fixed when the current Mission was built.
    /// </summary>
    public string GetCurrentMissionDescription()
    {
        return currentMission.GetDescription();
    }

    /// <summary>
    /// Builds a throwaway Mission for a preview; the current mission and saved data are untouched.
    /// Levels outside 1 to 150 return the no_mission text.
    /// </summary>
    public string GetMissionDescription(int level)
    {
        var mission = InitMission(level);

        return mission.GetDescription();
    }

    /// <summary>
    /// The int goal of the live mission; 0 at level 151.
    /// </summary>
    public int GetCurrentMissionTarget()
    {
        return currentMission.Target;
    }

    /// <summary>
    /// Returns the int target widened to float, or 0 for levels outside the table.
    /// </summary>
    public float GetMissionTarget(int level)
    {
        var mission = InitMission(level);

        return mission.Target;
    }

    /// <summary>
    /// Raw progress with no cap. A score mission with target 4 reads 6 after deltas 3 and 3, and a
    /// time mission can read a fractional value such as 7.5.
    /// </summary>
    public float GetCurrentMissionProgress()
    {
        return currentMission.Progress;
    }

    /// <summary>
    /// Uses the same level-up test as EndTurn, but does not reset one-game progress and saves only
    /// when a level-up happens.
    /// </summary>
    public void EndTurnLevelUpOnly()
    {
        if (currentLevel <= MAX_LEVEL && currentMission.IsCompleted())
        {
            LevelUp();
        }
    }

    //-----------------------------
    public bool SkipMission()
    {
        // Spends stars equal to the current level to force a level-up regardless of progress. It
        // returns false and changes nothing when the price exceeds the count from
        // Gamelogic.Instance.GetStars(). An equal count is enough: 12 stars skip level 12 and
        // leave 0.
        if(Gamelogic.Instance.MissionSystem.GetCurrentMissionSkipPrice() > Gamelogic.Instance.GetStars())
        {
            return false;
        }

        // Stars are deducted before LevelUp increments currentLevel, so the price charged is the
        // one for the mission being skipped.
        Gamelogic.Instance.AddStars(-GetCurrentMissionSkipPrice());

        // Goes through LevelUp, so the new level and a zeroed progress are both saved.
        LevelUp();
        return true;
    }

    /// <summary>
    /// The price grows with level: skipping level 1 costs 1 star and skipping level 150 costs 150.
    /// </summary>
    public int GetCurrentMissionSkipPrice()
    {
        return currentLevel;
    }
}
