/*
 * Turns the string table that XMLhandler.ReadXML fills into typed game settings: one AI difficulty
 * per seat, one parameter set per difficulty, and the debug flag. LoadValues reads every value by
 * key from XMLhandler.xmldata, so ReadXML must run first. Each per-difficulty key is the
 * difficulty node name joined directly to the parameter name, e.g. "easy" + "minResponseTime"
 * gives "easyminResponseTime". A key the XML did not supply makes the dictionary indexer throw
 * KeyNotFoundException, and a value that is not a number makes Convert throw FormatException.
 */
using HalliGalli.CoreScript;
using System;
using System.Globalization;

namespace Assets.Scenes.Core.Script.Utils
{
    /// <summary>
    /// This class loads in the values that are changed via the XMLHandler.
    /// </summary>
    public class TweakSettings
    {
        #region Variables

        /// <summary>
        /// Seat-ordered levels matching the P1 to P4 node names: 0 top-left, 1 top-right, 2
        /// bottom-right, 3 bottom-left. Each LoadValues call replaces the whole array.
        /// </summary>
        public static AIDifficulty[] aiDifficulties;

        #endregion Variables

        #region Public Functions

        /// <summary>
        /// Loads all the values from the tweakSettings.xml file.
        /// </summary>
        public static void LoadValues()
        {
            XMLhandler.ReadXML();

            aiDifficulties = new AIDifficulty[4];

            // A seat whose text is not exactly "easy", "normal" or "hard" ends up as
            // AIDifficulty.None.
            aiDifficulties[0] = StringToLevel(XMLhandler.xmldata[XMLhandler.AITopLeftLevelNode_P1]);
            aiDifficulties[1] = StringToLevel(XMLhandler.xmldata[XMLhandler.AITopRightLevelNode_P2]);
            aiDifficulties[2] = StringToLevel(XMLhandler.xmldata[XMLhandler.AIBotRightLevelNode_P3]);
            aiDifficulties[3] = StringToLevel(XMLhandler.xmldata[XMLhandler.AIBotLeftLevelNode_P4]);

            // The response times are parsed with InvariantCulture, so "0.5" reads as 0.5 whatever
            // the device locale. The arguments go in this order: min and max response time, then
            // right dice sides, right sides valid, wrong dice sides and wrong sides valid.
            AIModel.difficultySettings[AIDifficulty.Easy] = new DifficultySettings(
                (float)Convert.ToDouble(XMLhandler.xmldata[XMLhandler.EasyNode + XMLhandler.MinResponseTimeNode], CultureInfo.InvariantCulture),
                (float)Convert.ToDouble(XMLhandler.xmldata[XMLhandler.EasyNode + XMLhandler.MaxResponseTimeNode], CultureInfo.InvariantCulture),
                Convert.ToInt32(XMLhandler.xmldata[XMLhandler.EasyNode + XMLhandler.RightDiceSidesNode]),
                Convert.ToInt32(XMLhandler.xmldata[XMLhandler.EasyNode + XMLhandler.RightDiceSidesValidNode]),
                Convert.ToInt32(XMLhandler.xmldata[XMLhandler.EasyNode + XMLhandler.WrongDiceSidesNode]),
                Convert.ToInt32(XMLhandler.xmldata[XMLhandler.EasyNode + XMLhandler.WrongDiceSidesValidNode])
                );

            AIModel.difficultySettings[AIDifficulty.Normal] = new DifficultySettings(
                (float)Convert.ToDouble(XMLhandler.xmldata[XMLhandler.NormalNode + XMLhandler.MinResponseTimeNode], CultureInfo.InvariantCulture),
                (float)Convert.ToDouble(XMLhandler.xmldata[XMLhandler.NormalNode + XMLhandler.MaxResponseTimeNode], CultureInfo.InvariantCulture),
                Convert.ToInt32(XMLhandler.xmldata[XMLhandler.NormalNode + XMLhandler.RightDiceSidesNode]),
                Convert.ToInt32(XMLhandler.xmldata[XMLhandler.NormalNode + XMLhandler.RightDiceSidesValidNode]),
                Convert.ToInt32(XMLhandler.xmldata[XMLhandler.NormalNode + XMLhandler.WrongDiceSidesNode]),
                Convert.ToInt32(XMLhandler.xmldata[XMLhandler.NormalNode + XMLhandler.WrongDiceSidesValidNode])
                );

            AIModel.difficultySettings[AIDifficulty.Hard] = new DifficultySettings(
                (float)Convert.ToDouble(XMLhandler.xmldata[XMLhandler.HardNode + XMLhandler.MinResponseTimeNode], CultureInfo.InvariantCulture),
                (float)Convert.ToDouble(XMLhandler.xmldata[XMLhandler.HardNode + XMLhandler.MaxResponseTimeNode], CultureInfo.InvariantCulture),
                Convert.ToInt32(XMLhandler.xmldata[XMLhandler.HardNode + XMLhandler.RightDiceSidesNode]),
                Convert.ToInt32(XMLhandler.xmldata[XMLhandler.HardNode + XMLhandler.RightDiceSidesValidNode]),
                Convert.ToInt32(XMLhandler.xmldata[XMLhandler.HardNode + XMLhandler.WrongDiceSidesNode]),
                Convert.ToInt32(XMLhandler.xmldata[XMLhandler.HardNode + XMLhandler.WrongDiceSidesValidNode])
                );

            // The comparison is exact and case-sensitive, so "true" or "TRUE" in the file leaves
            // debug mode off.
            Flags.IsDebug = (XMLhandler.xmldata[XMLhandler.DebugModeNode] == "True");
        }

        #endregion Public Functions

        #region Private Functions

        /// <summary>
        /// Matches only the lowercase names. Any other text, including "Easy", an empty string or
        /// null, falls to the default branch and returns None.
        /// </summary>
        private static AIDifficulty StringToLevel(string pAILevel)
        {
            AIDifficulty lAILevel = AIDifficulty.None;

            switch (pAILevel)
            {
                case "easy":
                    lAILevel = AIDifficulty.Easy;
                    break;
                case "normal":
                    lAILevel = AIDifficulty.Normal;
                    break;
                case "hard":
                    lAILevel = AIDifficulty.Hard;
                    break;
                default:
                    //Do nothing
                    break;
            }

            return lAILevel;
        }

        #endregion Private Functions
    }
}
