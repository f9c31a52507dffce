// Stand-in for Unity UI's UIBehaviour, Canvas, CanvasScaler, Graphic, Image and Text (UnityEngine.UI,
// UnityEngine.EventSystems); nothing is drawn, the state is kept.
namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine
{
    /// <summary>
    /// Unity's Canvas has render settings such as renderMode and sortingOrder; this stub keeps none
    /// of them.
    /// </summary>
    public class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    public class CanvasScaler : UIBehaviour
    {
        float m_MatchWidthOrHeight;
        public float matchWidthOrHeight { get { return m_MatchWidthOrHeight; } set { m_MatchWidthOrHeight = value; } }
    }

    public class Graphic : UIBehaviour
    {
        Color m_Color = Color.white;
        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class Image : Graphic
    {
        Sprite m_Sprite;
        bool m_PreserveAspect;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public bool preserveAspect { get { return m_PreserveAspect; } set { m_PreserveAspect = value; } }
    }

    public class Text : Graphic
    {
        string m_Text = "";
        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }
}
