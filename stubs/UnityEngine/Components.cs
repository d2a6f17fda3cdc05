// Stand-in for Unity's built-in components and assets (Animator, colliders, Camera, AudioSource,
// Avatar, Material, AudioClip, AnimationClip), attributes and StateMachineBehaviour. The Animator
// keeps its parameters and has no state machine; the AudioSource logs what it would play. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public Avatar avatar;

        /// <summary>Host handle: the length of the one placeholder clip that every state plays.</summary>
        public float clipLength = 1f;

        internal readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public IEnumerable<KeyValuePair<string, object>> Parameters { get { return parameters; } }

        public void SetFloat(string name, float value) { parameters[name] = value; }

        public void SetBool(string name, bool value) { parameters[name] = value; }

        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }

        public void SetTrigger(string name) { parameters[name] = true; }

        public void ResetTrigger(string name) { parameters[name] = false; }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return new[] { new AnimatorClipInfo { clip = new AnimationClip { name = "clip", length = clipLength } } };
        }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip;
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class Avatar : Object { }

    public class Material : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>No sound device: the clip is logged.</summary>
        public void PlayOneShot(AudioClip clip) { Debug.Log("Sound: " + clip.name); }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider { }

    public class CharacterController : Collider { }

    public class Camera : Behaviour
    {
        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                GameObject tagged = GameObject.FindGameObjectWithTag("MainCamera");
                return tagged == null ? null : tagged.GetComponent<Camera>();
            }
        }
    }

    public class ScriptableObject : Object { }

    public abstract class StateMachineBehaviour : ScriptableObject { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Scrollbar : Behaviour
    {
        public float value;
    }
}
