// Stand-in for the Unity engine (not the engine itself): assets and the built-in components the
// scripts touch. Nothing is drawn or played: each keeps what it was set to or asked for.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public class Camera : Component
    {
        public float orthographicSize { get; set; } = 5f;
        public Color backgroundColor { get; set; }

        public static Camera main
        {
            get { return FindObjectOfType<Camera>(); }
        }

        /// <summary>The screen point is taken as the world point.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    public class AudioSource : Component
    {
        /// <summary>What PlayOneShot was asked to play, in order.</summary>
        public readonly List<AudioClip> Played = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip)
        {
            Played.Add(clip);
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
    }

    public class Animator : Component
    {
        /// <summary>The state last asked for by Play.</summary>
        public string StateName { get; private set; } = "";

        public void Play(string stateName)
        {
            StateName = stateName;
        }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public float fillAmount { get; set; } = 1f;
    }

    public class Text : Component
    {
        public string text { get; set; } = "";
    }

    public class Button : Component
    {
        public bool interactable { get; set; } = true;
    }

    public class GridLayoutGroup : Component
    {
        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
        public Vector2 spacing { get; set; }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        /// <summary>No UI element is ever selected here: the host's taps call the buttons' methods.</summary>
        public GameObject currentSelectedGameObject { get; private set; }

        void OnEnable()
        {
            current = this;
        }
    }
}

namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public string id { get; internal set; }
    }

    public class Product
    {
        public Product(string id, string receipt)
        {
            definition = new ProductDefinition { id = id };
            this.receipt = receipt;
        }

        public ProductDefinition definition { get; private set; }
        public string receipt { get; private set; }
    }
}
