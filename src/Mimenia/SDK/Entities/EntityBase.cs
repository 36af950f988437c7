using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Mimenia.SDK.Entities
{
    public interface IEntityView
    {
        void Init(EntityBase _base, EntityData _data);
    }

    public interface IPet
    {
        Sprite Image { get; }
        string Name { get; }
    }

    /// <summary>
    /// A thing on the player's map: its data, its data components and its view object.
    /// </summary>
    public class EntityBase
    {
        public EntityData Data;
        public GameObject ViewObject;
        public readonly List<object> Components = new List<object>();
        Transform viewParent;

        /// <summary>
        /// Makes the data components that the entity's type requires.
        /// </summary>
        public EntityBase()
        {
            foreach (RequireComponent need in GetType().GetCustomAttributes(typeof(RequireComponent), true))
            {
                Components.Add(Activator.CreateInstance(need.m_Type0));
            }
        }

        public T GetData<T>() where T : class
        {
            return Components.OfType<T>().FirstOrDefault();
        }

        public Vector3 ViewObjectPosition
        {
            get
            {
                return ViewObject.transform.position;
            }
        }

        protected virtual void Init()
        {
        }

        /// <summary>
        /// Makes the view from _prefab under _parent, then inits the entity.
        /// </summary>
        public GameObject CreateView(GameObject _prefab, Transform _parent)
        {
            viewParent = _parent;
            ShowView(_prefab);
            Init();
            return ViewObject;
        }

        /// <summary>
        /// A copy of the inactive _prefab becomes the view where the old one stands: it gets an
        /// EntityView and each IEntityView on it is inited before it wakes.
        /// </summary>
        protected void ShowView(GameObject _prefab)
        {
            var old = ViewObject;
            ViewObject = UnityEngine.Object.Instantiate(_prefab, viewParent);
            if (old != null)
            {
                ViewObject.transform.position = old.transform.position;
            }
            ViewObject.AddComponent<EntityView>().Entity = this;
            foreach (var view in ViewObject.GetComponents<IEntityView>())
            {
                view.Init(this, Data);
            }
            ViewObject.SetActive(true);
        }
    }

    /// <summary>
    /// An entity type's data: its icon and values by key.
    /// </summary>
    public class EntityData : ScriptableObject
    {
        public Sprite icon;
        public JsonObject values = new JsonObject();

        public T GetValue<T>(string _key)
        {
            return values.Get<T>(_key);
        }
    }

    /// <summary>
    /// A building site of the entity in Entity.
    /// </summary>
    public class EntityBuilder : EntityBase
    {
        public EntityData Entity;
    }
}
