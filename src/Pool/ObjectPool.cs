using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Copies of one prefab, made once and used again: Spawn takes a despawned copy (or makes a new
/// one), Despawn puts it back.
/// </summary>
public class PoolContainer
{
    private readonly Object _prefab;
    private readonly Transform _root;
    private readonly List<Transform> _spawned = new List<Transform>();
    private readonly List<Transform> _despawned = new List<Transform>();
    private readonly Dictionary<Transform, int> _spawnCount = new Dictionary<Transform, int>();

    public PoolContainer(Object prefab, Transform root)
    {
        _prefab = prefab;
        _root = root;
    }

    /// <summary>
    /// Makes copies ahead until the container holds at least count of them.
    /// </summary>
    public void EnsureCapacity(int count)
    {
        while (_spawned.Count + _despawned.Count < count)
        {
            var item = Make();
            item.gameObject.SetActive(false);
            _despawned.Add(item);
        }
    }

    public GameObject Spawn()
    {
        Transform item = null;
        while (item == null && _despawned.Count > 0)
        {
            item = _despawned[_despawned.Count - 1];
            _despawned.RemoveAt(_despawned.Count - 1);
        }
        if (item == null) item = Make();
        _spawned.Add(item);
        item.gameObject.SetActive(true);
        DespawnWhenPlayed(item);
        return item.gameObject;
    }

    /// <summary>
    /// A copy that is a one-shot particle effect goes back to the pool when it has played.
    /// </summary>
    private void DespawnWhenPlayed(Transform item)
    {
        var particles = item.GetComponents<ParticleSystem>();
        if (particles.Length == 0 || particles[0].main.loop) return;
        int count;
        _spawnCount.TryGetValue(item, out count);
        _spawnCount[item] = ++count;
        DG.Tweening.DOVirtual.DelayedCall(particles[0].main.duration, () =>
        {
            if (item != null && _spawnCount[item] == count) Despawn(item);
        }, false);
    }

    public bool Contains(Transform item)
    {
        return _spawned.Contains(item);
    }

    public void Despawn(Transform item)
    {
        if (!_spawned.Remove(item)) return;
        item.SetParent(_root, false);
        item.gameObject.SetActive(false);
        _despawned.Add(item);
    }

    public void DespawnAll()
    {
        foreach (var item in _spawned.ToArray())
            if (item != null) Despawn(item);
        _spawned.Clear();
    }

    public IEnumerable<Transform> GetSpawnedEnumerable()
    {
        _spawned.RemoveAll(item => item == null);
        return _spawned;
    }

    private Transform Make()
    {
        var copy = Object.Instantiate(_prefab, _root);
        return copy is GameObject ? ((GameObject)copy).transform : ((Component)copy).transform;
    }
}

/// <summary>
/// The pool of a kind of object (bullets, effects, enemies...): a container for each prefab.
/// </summary>
public class ObjectPool
{
    private readonly Transform _root;
    private readonly Dictionary<Object, PoolContainer> _containers = new Dictionary<Object, PoolContainer>();

    public ObjectPool(Transform root)
    {
        _root = root;
    }

    public Dictionary<Object, PoolContainer> GetContainer()
    {
        return _containers;
    }

    public PoolContainer GetPoolContainer(Object prefab)
    {
        // A prefab given by one of its components or its transform pools the same copies as its
        // GameObject.
        Object key = prefab is Component ? ((Component)prefab).gameObject : prefab;
        PoolContainer container;
        if (!_containers.TryGetValue(key, out container))
        {
            container = new PoolContainer(key, _root);
            _containers.Add(key, container);
        }
        return container;
    }

    public T Spawn<T>(T prefab) where T : Object
    {
        var go = GetPoolContainer(prefab).Spawn();
        if (prefab is GameObject) return (T)(Object)go;
        if (prefab is Transform) return (T)(Object)go.transform;
        return (T)(Object)go.GetComponent(prefab.GetType());
    }

    public T Spawn<T>(T prefab, Vector3 position) where T : Object
    {
        return Spawn(prefab, position, Quaternion.identity);
    }

    public T Spawn<T>(T prefab, Vector3 position, Quaternion rotation) where T : Object
    {
        var item = Spawn(prefab);
        var trans = item is GameObject ? ((GameObject)(Object)item).transform : ((Component)(Object)item).transform;
        trans.SetPositionAndRotation(position, rotation);
        return item;
    }

    public T Spawn<T>(T prefab, Vector3 position, Quaternion rotation, Transform parent) where T : Object
    {
        var item = Spawn(prefab, position, rotation);
        var trans = item is GameObject ? ((GameObject)(Object)item).transform : ((Component)(Object)item).transform;
        trans.SetParent(parent, true);
        return item;
    }

    public void Despawn(Transform item)
    {
        foreach (var container in _containers.Values)
        {
            if (container.Contains(item))
            {
                container.Despawn(item);
                return;
            }
        }
        // Not one of the pool's copies: it is put away all the same.
        item.gameObject.SetActive(false);
    }

    public void Despawn(GameObject item)
    {
        Despawn(item.transform);
    }

    public void DespawnAll()
    {
        foreach (var container in _containers.Values)
            container.DespawnAll();
    }
}

/// <summary>
/// A scene's pool of one kind of object, reached through Singleton&lt;T&gt;.Instance.Pool.
/// </summary>
public class PoolBase<T> : Sydelio.Common.Singleton<T> where T : Component
{
    private ObjectPool _pool;

    public ObjectPool Pool
    {
        get
        {
            if (_pool == null) _pool = new ObjectPool(transform);
            return _pool;
        }
    }
}
