using UnityEngine;
using System.IO;
using System.Xml;
using System.Security.Cryptography;
using System.Collections.Generic;

namespace Assets.Scenes.Core.Script.Utils
{
    /// <summary>
    /// This class reads the values from the tweakSettings.xml file.
    /// This is done because Unity3d apps cannot use the foreign  System.Data.dll library.
    /// https://answers.unity.com/questions/959934/why-can39t-i-add-a-reference-to-systemdata-warning.html
    /// </summary>
    public class XMLhandler : MonoBehaviour
    {
        #region XML attributes

        public const string SetupNode = "setup";
        public const string AITopLeftLevelNode_P1 = "aiTopLeftLevel_P1";
        public const string AITopRightLevelNode_P2 = "aiTopRightLevel_P2";
        public const string AIBotRightLevelNode_P3 = "aiBotRightLevel_P3";
        public const string AIBotLeftLevelNode_P4 = "aiBotLeftLevel_P4";
        
        public const string EasyNode = "easy";
        public const string NormalNode = "normal";
        public const string HardNode = "hard";
        
        public const string MinResponseTimeNode = "minResponseTime";
        public const string MaxResponseTimeNode = "maxResponseTime";

        public const string RightDiceSidesNode = "rightDiceSides";
        public const string RightDiceSidesValidNode = "rightDiceSidesValid";
        public const string WrongDiceSidesNode = "wrongDiceSides";
        public const string WrongDiceSidesValidNode = "wrongDiceSidesValid";

        public const string DebugModeNode = "debugMode";

        #endregion XML attributes

        #region Variables

        /// <summary>
        /// the path to the xml file.
        /// </summary>
        public static string XmlFileLocation = "tweakSettings.xml";
        /// <summary>
        /// an handler through which the xml can be read.
        /// </summary>
        public static XmlDocument xmlDoc;
        /// <summary>
        /// the results of the xml reading will be placed in this variable.
        /// </summary>
        public static Dictionary<string, string> xmldata;

        #endregion Variables

        #region Statics

        /// <summary>
        /// Return the full path for the xml
        /// </summary>
        public static string FullXMLPath
        {
            get { return Path.GetFullPath(XmlFileLocation); }
        }

        #endregion Statics

        #region Public Functions

        /// <summary>
        /// Read the settings from the xml, that file can be altered with notepad.
        /// </summary>
        public static string ReadXML()
        {
            xmldata = new Dictionary<string, string>();

            // The path is relative, so it resolves against the process working directory, the same
            // base FullXMLPath uses.
            using (XmlReader reader = XmlReader.Create(XmlFileLocation))
            {
                // Each known element is read in a fixed child order with ReadToDescendant and
                // ReadToNextSibling; a child missing or out of order makes the following reads
                // land on the wrong element or throw.
                while (reader.Read())
                {
                    // Only detect start elements.
                    if (reader.IsStartElement())
                    {
                        switch (reader.Name)
                        {
                            // The setup element must list P1, P2, P3, P4 and then debugMode as
                            // siblings in that order.
                            case SetupNode:
                                reader.ReadToDescendant(AITopLeftLevelNode_P1);
                                xmldata.Add(AITopLeftLevelNode_P1, reader.ReadElementContentAsString());
                                MoveToSibling(reader, AITopRightLevelNode_P2);
                                xmldata.Add(AITopRightLevelNode_P2, reader.ReadElementContentAsString());
                                MoveToSibling(reader, AIBotRightLevelNode_P3);
                                xmldata.Add(AIBotRightLevelNode_P3, reader.ReadElementContentAsString());
                                MoveToSibling(reader, AIBotLeftLevelNode_P4);
                                xmldata.Add(AIBotLeftLevelNode_P4, reader.ReadElementContentAsString());
                                MoveToSibling(reader, DebugModeNode);
                                // Dictionary.Add throws on a duplicate key, so a second setup,
                                // easy, normal or hard element in the file fails the read.
                                xmldata.Add(DebugModeNode, reader.ReadElementContentAsString());
                                break;
                            case EasyNode:
                            case NormalNode:
                            case HardNode:
                                // The name is saved before moving into the children, since
                                // reader.Name changes as the reader advances.
                                string currentNode = reader.Name;
                                reader.ReadToDescendant(MinResponseTimeNode);
                                xmldata.Add(currentNode + MinResponseTimeNode, reader.ReadElementContentAsString());
                                MoveToSibling(reader, MaxResponseTimeNode);
                                xmldata.Add(currentNode + MaxResponseTimeNode, reader.ReadElementContentAsString());
                                MoveToSibling(reader, RightDiceSidesNode);
                                xmldata.Add(currentNode + RightDiceSidesNode, reader.ReadElementContentAsString());
                                MoveToSibling(reader, RightDiceSidesValidNode);
                                xmldata.Add(currentNode + RightDiceSidesValidNode, reader.ReadElementContentAsString());
                                MoveToSibling(reader, WrongDiceSidesNode);
                                xmldata.Add(currentNode + WrongDiceSidesNode, reader.ReadElementContentAsString());
                                MoveToSibling(reader, WrongDiceSidesValidNode);
                                xmldata.Add(currentNode + WrongDiceSidesValidNode, reader.ReadElementContentAsString());
                                break;
                        }
                    }
                }
            }
            // Always returns an empty string; the results are only in xmldata.
            return string.Empty;
        }
        #endregion Public Functions

        #region Private Functions

        /// <summary>
        /// Moves to the next sibling element with this name, unless the reader already stands on
        /// it: ReadElementContentAsString ends on the next element when no whitespace comes between.
        /// </summary>
        private static void MoveToSibling(XmlReader pReader, string pName)
        {
            if (!pReader.IsStartElement(pName)) pReader.ReadToNextSibling(pName);
        }
        #endregion Private Functions
    }
}
