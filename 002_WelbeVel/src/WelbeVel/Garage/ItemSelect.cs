using System;
using System.Collections.Generic;
using UnityEngine;

namespace WelbeVel.Garage
{
    /// <summary>
    /// A showroom that spawns its items and shows one at a time. Each instance registers under
    /// InstanceName, so other menus find it with GetInstance.
    /// </summary>
    public abstract class ItemSelect<T> : MonoBehaviour where T : Component
    {
        protected static Dictionary<string, ItemSelect<T>> _instances = new Dictionary<string, ItemSelect<T>>();

        public string InstanceName;
        public Transform ItemParent;

        /// <summary>
        /// Raised after another item is shown.
        /// </summary>
        public event Action OnItemChanged;

        protected int _currentItemIndex;

        public List<T> Items { get; protected set; }

        /// <summary>
        /// The shown item; null before the items are spawned.
        /// </summary>
        public T CurrentItem
        {
            get { return Items != null ? Items[_currentItemIndex] : null; }
        }

        /// <summary>
        /// Setting it shows that item.
        /// </summary>
        public int CurrentItemIndex
        {
            get { return _currentItemIndex; }
            set { ShowItem(value); }
        }

        /// <summary>
        /// The registered instance of that name, or null.
        /// </summary>
        public static ItemSelect<T> GetInstance(string instanceName)
        {
            ItemSelect<T> instance;
            _instances.TryGetValue(instanceName, out instance);
            return instance;
        }

        protected virtual void Awake()
        {
            _instances[InstanceName] = this;
        }

        protected virtual void Start()
        {
            Items = SpawnShopItems();
            ShowItem(_currentItemIndex);
        }

        protected virtual void Update()
        {
        }

        protected abstract List<T> SpawnShopItems();

        /// <summary>
        /// Hides the shown item, shows the one at index and raises OnItemChanged.
        /// </summary>
        protected virtual void ShowItem(int index)
        {
            CurrentItem.gameObject.SetActive(false);
            _currentItemIndex = index;
            CurrentItem.gameObject.SetActive(true);
            if (OnItemChanged != null)
            {
                OnItemChanged();
            }
        }

        /// <summary>
        /// Shows the next item, after the last the first (the showroom's arrow button).
        /// </summary>
        public void NextItem()
        {
            CurrentItemIndex = (_currentItemIndex + 1) % Items.Count;
        }

        /// <summary>
        /// Shows the previous item, before the first the last.
        /// </summary>
        public void PreviousItem()
        {
            CurrentItemIndex = (_currentItemIndex + Items.Count - 1) % Items.Count;
        }
    }
}
