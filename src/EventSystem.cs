using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
/// <summary>
/// Система событий и подписчиков
/// </summary>



public class EventSystem : MonoBehaviour
{

    /// <summary>
    /// A concrete subclass per argument type: the listener lists below are searched by this exact
    /// runtime type.
    /// </summary>
    [System.Serializable]
    public class GenericUnityEvent<T> : UnityEvent<T> { }
    //словарь событий и методов, подписавшихся на них. Когда будет триггер события, будем вызывать метод(слушателя), привязанный к событию
    public Dictionary<EventKey, UnityEvent> events;
    /// <summary>
    /// StartListening keeps at most one GenericUnityEvent per argument type in each list, so one
    /// key can carry (int) and (string) listeners side by side.
    /// </summary>
    public Dictionary<EventKey, List<object>> eventsWithParam;

    private static EventSystem eventSystem;

    /// <summary>
    /// поиск EventSystem на сцене.
    /// Без EventSystem на сцене будет ошибка.
    /// </summary>
    public static EventSystem instance
    {
        // The first access searches the scene and runs Init. With no EventSystem present it logs
        // and returns null, so the subscribe and trigger methods then throw on the dictionary
        // access.
        get
        {
            //если не был ни разу вызван EventSystem.instance
            if (!eventSystem)
            {
                eventSystem = FindObjectOfType(typeof(EventSystem)) as EventSystem;
                //не нашли объекта с EventSystem поблизости
                if (!eventSystem)
                {
                    Debug.LogError("На сцене должен быть один GameObject с этим скриптом");
                }
                else
                {
                    // Init only creates missing dictionaries, so calling it again never drops
                    // existing subscribers.
                    eventSystem.Init();
                }
            }
            return eventSystem;
        }
    }

    /// <summary>
    /// инициализация системы
    /// </summary>
    void Init()
    {
        if (events == null)
        {
            events = new Dictionary<EventKey, UnityEvent>();
        }
        if (eventsWithParam == null)
        {
            eventsWithParam = new Dictionary<EventKey, List<object>>();
        } 
    }

    /// <summary>
    /// метод подписки на событие
    /// </summary>
    /// <param name="eventName">имя события</param>
    /// <param name="listener">метод подписчика</param>
    public static void StartListening<T>(EventKey eventName, UnityAction<T> listener)
    {
        GenericUnityEvent<T> thisEvent = null;
        List<object> events = null;
        // Matching is by exact type: a listener for a base class and one for a derived class land
        // in separate events.
        if (instance.eventsWithParam.TryGetValue(eventName, out events))
        {
            /* проверка, чтобы не было ошибок, если пытаемся подписаться на одно событие
             * с несколькими аргументами, например с (string), (string), (int) - одинаковые, но не совсем
             * или подписаться с одним аргументом, затем с тем же событием подписаться с 3 аргументами, например,
             * тоже будет ошибка, т.к. аргументы разные 
             */
            foreach (object e in events)
            {
                //тип должен совпадать
                if (e.GetType().Equals(typeof(GenericUnityEvent<T>)))
                {
                    
                    thisEvent = (GenericUnityEvent<T>)e;
                    // Return here because the list can hold no second event of this type to add
                    // the listener to.
                    thisEvent.AddListener(listener);
                    return;
                }
            }
            // тип не совпал, добавляем событие в список
            thisEvent = new GenericUnityEvent<T>();
            thisEvent.AddListener(listener);
            events.Add(thisEvent);
        }
        else
        {
            thisEvent = new GenericUnityEvent<T>();
            thisEvent.AddListener(listener);

            List<object> evs = new List<object>();
            evs.Add(thisEvent);
            instance.eventsWithParam.Add(eventName, evs);
        }
    }

    /// <summary>
    /// метод подписки на событие
    /// </summary>
    /// <param name="eventName">имя события</param>
    /// <param name="listener">метод подписчика</param>
    public static void StartListening(EventKey eventName, UnityAction listener)
    {
        UnityEvent thisEvent = null;
        if (instance.events.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.AddListener(listener);
        }
        else
        {
            thisEvent = new UnityEvent();
            thisEvent.AddListener(listener);
            instance.events.Add(eventName, thisEvent);
        }
    }

    /// <summary>
    /// метод отписки от события
    /// </summary>
    /// <param name="eventName">имя события</param>
    /// <param name="listener">метод подписчика</param>
    public static void StopListening<T>(EventKey eventName, UnityAction<T> listener)
    {
        
        // Checks the field instead of instance, so unsubscribing never starts a scene search.
        // Unity's == also treats a destroyed EventSystem as null.
        if (eventSystem == null)
        {
            return;
        }

        List<object> events = null;
        if (instance.eventsWithParam.TryGetValue(eventName, out events))
        {
            //в списке должен находиться только один тип, но на всякий случай проверку делаем
            foreach (object e in events)
            {
                if (e.GetType().Equals(typeof(GenericUnityEvent<T>)))
                {
                    GenericUnityEvent<T> thisEvent = (GenericUnityEvent<T>)e;
                    // Emptied events stay in the list and the dictionary, so a later trigger on
                    // this key invokes nothing and logs nothing.
                    thisEvent.RemoveListener(listener);
                    //здесь ничего не делаем, чтобы лишний раз не вытаскивать события из листа и по ключу из словаря
                }
            }
        }
    }

    /// <summary>
    /// метод отписки от события
    /// </summary>
    /// <param name="eventName">имя события</param>
    /// <param name="listener">метод подписчика</param>
    public static void StopListening(EventKey eventName, UnityAction listener)
    {
        if (eventSystem == null)
        {
            return;
        }

        UnityEvent thisEvent = null;
        if (instance.events.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.RemoveListener(listener);
            //здесь ничего не делаем, чтобы лишний раз не вытаскивать событие по ключу из словаря
        }
    }

    /// <summary>
    /// метод вызова события. В данном методе мы проходимся по всем подписчикам на соответствующее событие и вызываем у них
    /// метод, который остался у них в листнере. Событие просто вызывается без параметров
    /// </summary>
    /// <param name="eventName">вызываемое событие</param>
    public static void TriggerEvent(EventKey eventName)
    {
        UnityEvent thisEvent = null;
        if (instance.events.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.Invoke();
        }
        else
        {
            // Logged only when no one has ever subscribed under this key; unsubscribing everyone
            // still leaves the key present.
            Debug.Log("Ну ты мудила, вызвал событие, а подписчиков на него нет...");
        }
    }

    /// <summary>
    /// метод вызова события. В данном методе мы проходимся по всем подписчикам на соответствующее событие и вызываем у них
    /// метод, который остался у них в листнере. Событие вызывается с аргументами, которые передал вызывающий
    /// </summary>
    /// <param name="eventName">вызываемое событие</param>
    public static void TriggerEvent<T>(EventKey eventName, T arg)
    {
        List<object> listeners = null;
        if (instance.eventsWithParam.TryGetValue(eventName, out listeners))
        {
            foreach(object e in listeners)
            {
                // T comes from the caller's argument: triggering with a derived type skips
                // listeners registered for its base type.
                if (e.GetType().Equals(typeof(GenericUnityEvent<T>)))
                {
                    GenericUnityEvent<T> thisEvent = (GenericUnityEvent<T>)e;
                    thisEvent.Invoke(arg);
                }
            }
        }
        else
        {
            Debug.Log("Ну ты еблан, нет же подписчиков на событие - " + eventName.ToString());
        }
    }
}
