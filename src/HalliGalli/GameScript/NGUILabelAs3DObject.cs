using UnityEngine;

namespace HalliGalli.GameScript
{
    /// <summary>
    /// 인게임 안에서 3D 오브젝트의 NGUI Label을 제어하기 위해 사용합니다.
    /// </summary>
    public struct NGUILabelAs3DObject
    {
        /// <summary>
        /// A struct, so assignments copy it; both copies keep referencing the same GameObject and
        /// UILabel.
        /// </summary>
        public GameObject gameObject;
        public UILabel label;
        
        /// <summary>
        /// Stores both references as given; nothing here checks them for null.
        /// </summary>
        public NGUILabelAs3DObject(GameObject pGameObject, UILabel pLabel)
        {
            gameObject = pGameObject;
            label = pLabel;
        }
    }
}
