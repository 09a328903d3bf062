using System.Globalization;

namespace HalliGalli.CoreScript {
    /// <summary>
    /// The numbers behind one AI difficulty, named like the elements of tweakSettings.xml.
    /// A computer player acts after a response time drawn between min and max (seconds). On five of
    /// a kind it rings when a die of rightDiceSides sides shows at most rightDiceSidesValid; without
    /// five of a kind it rings by mistake when a die of wrongDiceSides sides shows at most
    /// wrongDiceSidesValid.
    /// </summary>
    public class DifficultySettings {
        #region Public Variables
        public float minResponseTime;
        public float maxResponseTime;
        public int rightDiceSides;
        public int rightDiceSidesValid;
        public int wrongDiceSides;
        public int wrongDiceSidesValid;
        #endregion

        #region Implementation
        public DifficultySettings(float pMinResponseTime, float pMaxResponseTime, int pRightDiceSides, int pRightDiceSidesValid, int pWrongDiceSides, int pWrongDiceSidesValid) {
            minResponseTime = pMinResponseTime;
            maxResponseTime = pMaxResponseTime;
            rightDiceSides = pRightDiceSides;
            rightDiceSidesValid = pRightDiceSidesValid;
            wrongDiceSides = pWrongDiceSides;
            wrongDiceSidesValid = pWrongDiceSidesValid;
        }

        public override string ToString() {
            return "DifficultySettings | minResponseTime = " + minResponseTime.ToString(CultureInfo.InvariantCulture) +
                " | maxResponseTime = " + maxResponseTime.ToString(CultureInfo.InvariantCulture) +
                " | rightDiceSides = " + rightDiceSides.ToString() +
                " | rightDiceSidesValid = " + rightDiceSidesValid.ToString() +
                " | wrongDiceSides = " + wrongDiceSides.ToString() +
                " | wrongDiceSidesValid = " + wrongDiceSidesValid.ToString();
        }
        #endregion
    }
}
