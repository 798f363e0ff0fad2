// Stand-in for Unity's engine: GameObject, Component, Behaviour. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        internal bool asset;
        public Transform transform { get; private set; }
        public bool activeSelf { get; internal set; } = true;

        /// <summary>
        /// A GameObject made while a scene or the game runs is live; the host marks prefabs as assets.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Only a RectTransform among the given types takes effect here, and no other listed
            // type is added, unlike Unity, which adds a component of each type passed.
            transform = (Transform)Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Engine.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Attach((Component)Activator.CreateInstance(typeof(T), true));
            if (activeInHierarchy && c is MonoBehaviour mb) Engine.Wake(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> found)
        {
            if (!go.activeInHierarchy) return;
            found.AddRange(go.components.OfType<T>());
            foreach (Transform child in go.transform.children) Collect(child.gameObject, found);
        }

        /// <summary>
        /// Activating runs Awake (first time) and OnEnable; deactivating stops the coroutines below.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (!wasActive && activeInHierarchy) Engine.Activate(this);
            if (wasActive && !activeInHierarchy) Engine.StopCoroutinesBelow(this);
        }

        public static GameObject Find(string name)
        {
            // A name is matched as a whole here, so a name containing slashes finds nothing,
            // whereas Unity reads it as a path through the hierarchy.
            return Engine.Live().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public void SendMessage(string methodName)
        {
            // A method that no behaviour defines is skipped silently here, unlike Unity, whose
            // default option for SendMessage logs an error when nothing receives it.
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList()) Engine.Call(mb, methodName);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }
}
