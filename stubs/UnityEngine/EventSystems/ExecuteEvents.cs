// Stand-in for Unity's UnityEngine.EventSystems.ExecuteEvents (plain engine replacement for this project).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Sends a UI event to every handler of that kind on an object, as input modules do.
    /// </summary>
    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get; } =
            (handler, data) => handler.OnPointerEnter((PointerEventData)data);

        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } =
            (handler, data) => handler.OnPointerClick((PointerEventData)data);

        public static EventFunction<IMoveHandler> moveHandler { get; } =
            (handler, data) => handler.OnMove((AxisEventData)data);

        public static EventFunction<ISubmitHandler> submitHandler { get; } =
            (handler, data) => handler.OnSubmit(data);

        /// <summary>
        /// Calls the function on each active and enabled component of target implementing T;
        /// true when at least one handled it.
        /// </summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor)
            where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy)
            {
                return false;
            }
            List<T> handlers = new List<T>();
            foreach (T handler in target.GetComponents<T>())
            {
                if (handler is Behaviour behaviour && !behaviour.isActiveAndEnabled)
                {
                    continue;
                }
                handlers.Add(handler);
            }
            foreach (T handler in handlers)
            {
                functor(handler, eventData);
            }
            return handlers.Count > 0;
        }
    }
}
