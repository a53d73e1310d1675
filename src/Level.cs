using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DorroRix
{
    /// <summary>
    /// One level: its tile grids, start and goal, targets, tutorial texts and placed objects,
    /// read from Content/Levels/levelN.txt.
    /// </summary>
    public class Level
    {
        public int[,] Grid_Collision;
        public int[,] Grid_FG;
        public int[,] Grid_BG;

        public Vector2 StartVector;
        public Vector2 EndVector;

        public int TargetDeathsToComplete = 0;
        public int TargetLivesOnceComplete = 0;

        private int levelNumber;
        private int[,] loadedFG;
        private Rectangle goalArea;
        private List<string[]> entityLines = new List<string[]>();
        private List<string> tutorialTexts = new List<string>();
        private List<Vector2> tutorialPositions = new List<Vector2>();
        private SpriteFont tutorialFont;

        private bool isLevelClear = false;
        private int levelCompleteTimer = 0;
        private bool cutsceneFinished = false;

        /// <summary>
        /// The file format, one keyword line each, in tiles counted from the top left (x, y),
        /// blank lines and lines starting with # skipped:
        ///   targets DEATHS LIVES            HUD death target; lives the clear screen counts as needed
        ///   start X Y / goal X Y            the start and goal tiles
        ///   tutorial X Y TEXT               text centred on that tile
        ///   CrumblyBlock X Y
        ///   MovingPlatform X Y W H ONX ONY ACTIVE    moves from X Y to ONX ONY while active
        ///   WeightPlatform X Y W H TOPY BOTTOMY      rests at Y, moves between rows TOPY and BOTTOMY
        ///   FanZone X Y W H DX DY ACTIVE             blows toward (DX, DY)
        ///   Turret X Y DX DY SPEED MS ACTIVE         shoots toward (DX, DY) every MS ms
        ///   Button_Heavy X Y ACTIVE ID...  /  Button_Light X Y ACTIVE ID...   owns objects ID...
        ///   collision / fg / bg             followed by that grid's rows of numbers
        /// Objects are numbered from 1 in the order of their lines; ACTIVE is 1 or 0.
        /// </summary>
        public Level(int levelNumber)
        {
            this.levelNumber = levelNumber;
            tutorialFont = Game1.Instance.Content.Load<SpriteFont>("Fonts/gameFont_sml");

            Dictionary<string, List<int[]>> grids = new Dictionary<string, List<int[]>>();
            List<int[]> currentGrid = null;
            foreach (string rawLine in File.ReadAllLines(LevelPath(levelNumber)))
            {
                string line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                string[] tokens = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);

                if (currentGrid != null && char.IsDigit(line[0]))
                {
                    currentGrid.Add(Array.ConvertAll(tokens, int.Parse));
                    continue;
                }
                currentGrid = null;

                switch (tokens[0])
                {
                    case "targets":
                        TargetDeathsToComplete = int.Parse(tokens[1]);
                        TargetLivesOnceComplete = int.Parse(tokens[2]);
                        break;
                    case "start":
                        StartVector = tileCenter(tokens, 1);
                        break;
                    case "goal":
                        goalArea = tileArea(tokens, 1, 1, 1);
                        EndVector = goalArea.Center.ToVector2();
                        break;
                    case "tutorial":
                        tutorialPositions.Add(tileCenter(tokens, 1));
                        tutorialTexts.Add(string.Join(" ", tokens, 3, tokens.Length - 3));
                        break;
                    case "collision":
                    case "fg":
                    case "bg":
                        currentGrid = new List<int[]>();
                        grids[tokens[0]] = currentGrid;
                        break;
                    default:
                        entityLines.Add(tokens);
                        break;
                }
            }

            Grid_Collision = toGrid(grids["collision"]);
            loadedFG = toGrid(grids["fg"]);
            Grid_BG = toGrid(grids["bg"]);
            Grid_FG = (int[,])loadedFG.Clone();
        }

        public static string LevelPath(int levelNumber)
        {
            return Path.Combine(AppContext.BaseDirectory, Game1.Instance.Content.RootDirectory, "Levels", "level" + levelNumber + ".txt");
        }

        public int LevelNumber
        {
            get { return levelNumber; }
        }
        public bool IsLevelClear
        {
            get { return isLevelClear; }
        }
        /// <summary>
        /// Milliseconds since the level was cleared.
        /// </summary>
        public int LevelCompleteTimer
        {
            get { return levelCompleteTimer; }
        }

        private static int[,] toGrid(List<int[]> rows)
        {
            int[,] grid = new int[rows.Count, rows[0].Length];
            for (int i = 0; i < rows.Count; i++)
            {
                for (int j = 0; j < rows[0].Length; j++)
                {
                    grid[i, j] = rows[i][j];
                }
            }
            return grid;
        }

        /// <summary>
        /// The pixel area of the tiles from (x, y) at tokens[first] on, width by height tiles.
        /// </summary>
        private static Rectangle tileArea(string[] tokens, int first, int width, int height)
        {
            return new Rectangle(int.Parse(tokens[first]) * Game1.TILE_SIZE, int.Parse(tokens[first + 1]) * Game1.TILE_SIZE, width * Game1.TILE_SIZE, height * Game1.TILE_SIZE);
        }

        private static Vector2 tileCenter(string[] tokens, int first)
        {
            return tileArea(tokens, first, 1, 1).Center.ToVector2();
        }

        /// <summary>
        /// Clears every entity, corpses too, puts the foreground back as loaded, places the
        /// file's objects again and stands the player at the start.
        /// </summary>
        public void PopulateLevel()
        {
            MIRIZOEntityEngine.ClearEntities();
            Grid_FG = (int[,])loadedFG.Clone();

            List<Entity> placed = new List<Entity>();
            foreach (string[] tokens in entityLines)
            {
                placed.Add(makeEntity(tokens));
            }

            // Owners are filled once everything is placed, so a button may own a later line.
            for (int i = 0; i < placed.Count; i++)
            {
                List<TriggerableObject> owned = null;
                if (placed[i] is Button_Heavy)
                {
                    owned = ((Button_Heavy)placed[i]).OwnedObjects;
                }
                else if (placed[i] is Button_Light)
                {
                    owned = ((Button_Light)placed[i]).OwnedObjects;
                }
                if (owned == null)
                {
                    continue;
                }
                for (int t = 4; t < entityLines[i].Length; t++)
                {
                    owned.Add((TriggerableObject)placed[int.Parse(entityLines[i][t]) - 1]);
                }
            }

            Game1.Player.Teleport(StartVector);
            Game1.Player.Velocity = Vector2.Zero;
        }

        private Entity makeEntity(string[] tokens)
        {
            switch (tokens[0])
            {
                case "CrumblyBlock":
                    return MIRIZOEntityEngine.MakeGenericEntity<CrumblyBlock>(tileCenter(tokens, 1), Vector2.Zero);

                case "MovingPlatform":
                {
                    Rectangle area = tileArea(tokens, 1, int.Parse(tokens[3]), int.Parse(tokens[4]));
                    Rectangle areaOn = tileArea(tokens, 5, int.Parse(tokens[3]), int.Parse(tokens[4]));
                    MovingPlatform platform = MIRIZOEntityEngine.MakeMovingPlatform(area.Center.ToVector2(), area.Width, area.Height, areaOn.Center.ToVector2());
                    platform.IsActive = tokens[7] == "1";
                    return platform;
                }
                case "WeightPlatform":
                {
                    int height = int.Parse(tokens[4]);
                    Rectangle area = tileArea(tokens, 1, int.Parse(tokens[3]), height);
                    float offsetY = height * Game1.TILE_SIZE / 2f;
                    return MIRIZOEntityEngine.MakeWeightPlatform(area.Center.ToVector2(), area.Width, area.Height,
                        int.Parse(tokens[5]) * Game1.TILE_SIZE + offsetY, int.Parse(tokens[6]) * Game1.TILE_SIZE + offsetY);
                }
                case "FanZone":
                {
                    Rectangle area = tileArea(tokens, 1, int.Parse(tokens[3]), int.Parse(tokens[4]));
                    FanZone fan = MIRIZOEntityEngine.MakeGenericEntity<FanZone>(area.Center.ToVector2(), Vector2.Zero);
                    fan.SetParameters(area.Width, area.Height, new Vector2(int.Parse(tokens[5]), int.Parse(tokens[6])));
                    fan.IsActive = tokens[7] == "1";
                    return fan;
                }
                case "Turret":
                {
                    Turret turret = MIRIZOEntityEngine.MakeGenericEntity<Turret>(tileCenter(tokens, 1), new Vector2(int.Parse(tokens[3]), int.Parse(tokens[4])));
                    turret.SetParameters(int.Parse(tokens[5]), int.Parse(tokens[6]));
                    turret.IsActive = tokens[7] == "1";
                    return turret;
                }
                case "Button_Heavy":
                {
                    Button_Heavy button = MIRIZOEntityEngine.MakeGenericEntity<Button_Heavy>(tileCenter(tokens, 1), Vector2.Zero);
                    button.IsActive = tokens[3] == "1";
                    return button;
                }
                case "Button_Light":
                {
                    Button_Light button = MIRIZOEntityEngine.MakeGenericEntity<Button_Light>(tileCenter(tokens, 1), Vector2.Zero);
                    button.IsActive = tokens[3] == "1";
                    return button;
                }
            }
            throw new InvalidDataException("Unknown line in level " + levelNumber + ": " + tokens[0]);
        }

        /// <summary>
        /// Touching the goal clears the level and starts the cutscene; after the cutscene the next
        /// level loads here, outside the entity engine's loop.
        /// </summary>
        public void Update(int elapsedTimeMilliseconds)
        {
            if (cutsceneFinished)
            {
                cutsceneFinished = false;
                goToNextLevel();
                return;
            }

            if (isLevelClear)
            {
                levelCompleteTimer += elapsedTimeMilliseconds;
                return;
            }

            Rectangle playerArea = new Rectangle((int)Game1.Player.MinX, (int)Game1.Player.MinY, Game1.Player.Width, Game1.Player.Height);
            if (playerArea.Intersects(goalArea))
            {
                isLevelClear = true;
                levelCompleteTimer = 0;
                LevelEnd_Cutscene cutscene = MIRIZOEntityEngine.MakeGenericEntity<LevelEnd_Cutscene>(EndVector, Vector2.Zero);
                cutscene.AssignInfo(Game1.Player.BodyX, Game1.Player.IsFacingRight);
            }
        }

        public void CutsceneHasFinished()
        {
            GameState_Playing playing = GameState_Playing.GetInstance();
            playing.SavedDeaths += playing.DeathsThisLevel;
            playing.DeathsThisLevel = 0;
            cutsceneFinished = true;
        }

        /// <summary>
        /// Loads the next level; after the last one it records the run and shows the high scores.
        /// </summary>
        private void goToNextLevel()
        {
            if (File.Exists(LevelPath(levelNumber + 1)))
            {
                Game1.LoadLevel(levelNumber + 1);
                return;
            }

            GameState_Playing playing = GameState_Playing.GetInstance();
            // Leaving the play screen first, so Save does not store this finished game as one to
            // resume.
            Game1.Instance.ChangeGameState(GameState_HiScores.GetInstance());
            if (playing.Timer < Game1.CurrentData.Score_BestTime)
            {
                Game1.CurrentData.Score_BestTime = playing.Timer;
            }
            if (100 - playing.TotalDeaths > Game1.CurrentData.Score_LivesLeft)
            {
                Game1.CurrentData.Score_LivesLeft = 100 - playing.TotalDeaths;
            }
            Game1.CurrentData.SuspendedInfo_LevelNumber = 0;
            MIRIZOSaveGameEngine.GetInstance().Save();
        }

        /// <summary>
        /// Marks the goal with a flag.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(Game1.TextureEmpty, new Rectangle(goalArea.X + 8, goalArea.Y, 8, goalArea.Height), new Color(80, 60, 40));
            spriteBatch.Draw(Game1.TextureEmpty, new Rectangle(goalArea.X + 16, goalArea.Y, 40, 28), new Color(255, 255, 255));
            spriteBatch.Draw(Game1.TextureEmpty, new Rectangle(goalArea.X + 20, goalArea.Y + 4, 32, 20), new Color(224, 32, 32));
        }

        public void DrawTutorials(SpriteBatch spriteBatch)
        {
            if (!Game1.CurrentData.ShowTutorials)
            {
                return;
            }
            for (int i = 0; i < tutorialTexts.Count; i++)
            {
                MIRIZOUtility.DrawStringCentered(spriteBatch, tutorialFont, tutorialTexts[i], tutorialPositions[i], Color.White);
            }
        }
    }
}
