using System.Collections.Generic;

/// <summary>
/// ObjectPool that is only entitled to instantiate objects of type T that have a parameterless constructor
/// </summary>
/// <typeparam name="T">Type of the pool. Must have    
/// a parameterless constructor</typeparam>
public class ObjectsPool<T> : IObjectsPool where T : class, new()
{
    private const int                DEFAULT_POOL_CAPACITY = 32;
    private Stack<T>                 m_Objects;
    /// <summary>
    /// Counts every object the pool has created, including those handed out. Store and Clear leave
    /// it unchanged.
    /// </summary>
    private int                      m_PoolCapacity = 0;

    public int                       PoolCapacity
    {
        get
        {
            return m_PoolCapacity;
        }
    }
    
    public int                       AvailableObjectsInPool
    {
        get
        {
            return m_Objects.Count;
        }
    }

    private readonly object LOCK = new object();
    
    /// <summary>
    /// Constructor of the object pool
    /// </summary>
    /// <param name="InitialNbObjects">Number of objects to fill the object pool with at construction.</param>
    public ObjectsPool(int InitialNbObjects = DEFAULT_POOL_CAPACITY)
    {
        lock (LOCK)
        {
            // A negative InitialNbObjects makes the Stack constructor throw.
            m_Objects   = new Stack<T>(InitialNbObjects);
            // Initial filling of the object pool
            for (int i = 0; i < InitialNbObjects; ++i)
            {
                m_Objects.Push(new T());
                m_PoolCapacity++;
            }
        }
    }

    /// <summary>
    /// Clear 
    /// </summary>
    public void Clear()
    {
        lock (LOCK)
        {
            // Drops only idle objects, so PoolCapacity still includes them.
            m_Objects.Clear();    
        }
    }

    /// <summary>
    /// Gets an instance of the object pool. If the object pool is empty instantiate a new object.
    /// </summary>
    /// <returns>Instance of the object pool typed with T</returns>
    public virtual T Get()
    {
        lock (LOCK)
        {
            if (m_Objects.Count > 0)
            {
                return m_Objects.Pop();
            }
            // When the pool is empty, a new object is created and counted, so the pool grows on
            // demand.
            m_PoolCapacity++;
            return new T();
        }
    }

    /// <summary>
    /// Store an instance of T for future usage
    /// </summary>
    /// <param name="TheObject">The object to store in the object pool</param>
    public void Store(T TheObject)
    {
        lock (LOCK)
        {
            // Accepts any value, including null or an object already stored, with no size limit. A
            // stored null is later returned by Get.
            m_Objects.Push(TheObject);
        } 
    }
}
