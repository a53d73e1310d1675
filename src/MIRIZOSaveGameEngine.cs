using System;
using System.IO;
using System.Xml.Serialization;

namespace DorroRix
{
    /// <summary>
    /// Keeps Game1.CurrentData in an XML file under the user's local application data folder:
    /// loaded when the engine is first asked for, written by Save.
    /// </summary>
    public class MIRIZOSaveGameEngine
    {
        private static MIRIZOSaveGameEngine instance = null;

        private XmlSerializer serializer = new XmlSerializer(typeof(SaveGameData));

        private MIRIZOSaveGameEngine()
        {
            // defaults where no game has been saved yet
            Game1.CurrentData = new SaveGameData();
            if (File.Exists(savePath))
            {
                using (FileStream stream = File.OpenRead(savePath))
                {
                    Game1.CurrentData = (SaveGameData)serializer.Deserialize(stream);
                }
            }
        }

        public static MIRIZOSaveGameEngine GetInstance()
        {
            if (instance == null)
            {
                instance = new MIRIZOSaveGameEngine();
            }
            return instance;
        }

        private static string savePath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "DorroRix", "save.xml"); }
        }

        /// <summary>
        /// Writes CurrentData; during play it first stores the game in progress so the main menu
        /// can resume it.
        /// </summary>
        public void Save()
        {
            if (Game1.Instance.CurrentState is GameState_Playing)
            {
                GameState_Playing playing = GameState_Playing.GetInstance();
                Game1.CurrentData.SuspendedInfo_LevelNumber = Game1.Instance.GetCurrentLevelNumber();
                Game1.CurrentData.SuspendedInfo_Deaths = playing.SavedDeaths;
                Game1.CurrentData.SuspendedInfo_Timer = playing.Timer;
            }

            Directory.CreateDirectory(Path.GetDirectoryName(savePath));
            using (FileStream stream = File.Create(savePath))
            {
                serializer.Serialize(stream, Game1.CurrentData);
            }
        }
    }
}
