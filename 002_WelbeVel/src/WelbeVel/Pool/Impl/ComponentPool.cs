using System.Collections.Generic;
using UnityEngine;
using WelbeVel.Pool.Api;

namespace WelbeVel.Pool.Impl
{
    /// <summary>
    /// Keeps copies of one PoolableItem; a hidden copy is ready to be popped.
    /// </summary>
    public class ComponentPool : MonoBehaviour
    {
        protected PoolableItem _prefab;
        protected bool _canGrow;
        protected bool _asChildren;
        protected List<PoolableItem> _items = new List<PoolableItem>();

        /// <summary>
        /// Makes amount copies of prefab, under this object when asChildren, hidden (ready) when
        /// hidden. With canGrow, Pop makes another copy when none is ready.
        /// </summary>
        public void Instantiation(PoolableItem prefab, int amount, bool canGrow, bool asChildren, bool hidden)
        {
            _prefab = prefab;
            _canGrow = canGrow;
            _asChildren = asChildren;
            for (int i = 0; i < amount; i++)
            {
                Create().gameObject.SetActive(!hidden);
            }
        }

        /// <summary>
        /// Shows a ready copy at the given place and returns it; null when none is ready and the
        /// pool may not grow.
        /// </summary>
        public PoolableItem Pop(Vector3 position, Quaternion rotation)
        {
            PoolableItem item = _items.Find(i => !i.gameObject.activeSelf);
            if (item == null && _canGrow)
            {
                item = Create();
            }
            if (item != null)
            {
                item.transform.position = position;
                item.transform.rotation = rotation;
                item.gameObject.SetActive(true);
            }
            return item;
        }

        protected PoolableItem Create()
        {
            PoolableItem item = Instantiate(_prefab, _asChildren ? transform : null);
            _items.Add(item);
            return item;
        }
    }
}
