// Stand-in for the DragonBones Unity runtime: an armature component whose animation plays named
// clips in game time. The clips' data is a placeholder the host gives (AnimationData: length,
// play times, frame and sound events); a clip not listed lasts one second and has no events.
// A clip played a set number of times dispatches COMPLETE when it ends; frame events go to the
// armature's listeners, sound events to UnityFactory.factory.soundEventManager. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
    public delegate void ListenerDelegate<T>(string type, T eventObject);

    public enum AnimationFadeOutMode { SameLayerAndGroup }

    public class EventObject
    {
        public const string COMPLETE = "complete";
        public const string FRAME_EVENT = "frameEvent";
        public const string SOUND_EVENT = "soundEvent";
        public const string FADE_IN_COMPLETE = "fadeInComplete";
        public const string FADE_OUT_COMPLETE = "fadeOutComplete";
        public string type;
        public string name;
        public AnimationState animationState;
    }

    /// <summary>Placeholder data of one clip.</summary>
    public class AnimationData
    {
        public float duration = 1;
        /// <summary>Used when Play or FadeIn is given no play times; 0 loops for ever.</summary>
        public int playTimes;
        public readonly List<(float time, string name)> frameEvents = new List<(float, string)>();
        public readonly List<(float time, string name)> soundEvents = new List<(float, string)>();
    }

    public class AnimationState
    {
        public string name { get; internal set; }
        public int playTimes { get; internal set; }
        public float currentTime { get; internal set; }
        public bool isCompleted { get; internal set; }
        internal AnimationData data;
    }

    public class EventDispatcher
    {
        readonly Dictionary<string, List<ListenerDelegate<EventObject>>> listeners = new Dictionary<string, List<ListenerDelegate<EventObject>>>();

        public void AddDBEventListener(string type, ListenerDelegate<EventObject> listener)
        {
            if (!listeners.TryGetValue(type, out var list)) listeners[type] = list = new List<ListenerDelegate<EventObject>>();
            list.Add(listener);
        }

        public void RemoveDBEventListener(string type, ListenerDelegate<EventObject> listener)
        {
            if (listeners.TryGetValue(type, out var list)) list.Remove(listener);
        }

        internal void Dispatch(EventObject e)
        {
            if (listeners.TryGetValue(e.type, out var list))
                foreach (var listener in list.ToArray()) listener(e.type, e);
        }
    }

    public class UnityFactory
    {
        public static UnityFactory factory { get; } = new UnityFactory();
        public EventDispatcher soundEventManager { get; } = new EventDispatcher();
    }

    public class Animation
    {
        readonly UnityArmatureComponent owner;
        internal AnimationState current;

        internal Animation(UnityArmatureComponent owner) { this.owner = owner; }

        public string lastAnimationName => current?.name;

        public AnimationState Play(string animationName = null, int playTimes = -1)
        {
            // A null name here starts a new, unnamed state with one-second placeholder data,
            // unlike DragonBones, where Play with no name resumes or replays the last animation.
            AnimationData data = owner.animations != null && animationName != null && owner.animations.TryGetValue(animationName, out AnimationData d) ? d : new AnimationData();
            current = new AnimationState { name = animationName, data = data, playTimes = playTimes < 0 ? data.playTimes : playTimes };
            return current;
        }

        /// <summary>
        /// Fade time, layer, group and fade-out mode are ignored here: the clip switches at once
        /// and no fade-in or fade-out complete events are sent, unlike DragonBones, which blends
        /// over the fade time and dispatches them.
        /// </summary>
        public AnimationState FadeIn(string animationName, float fadeInTime = -1, int playTimes = -1, int layer = 0, string group = null,
            AnimationFadeOutMode fadeOutMode = AnimationFadeOutMode.SameLayerAndGroup) => Play(animationName, playTimes);

        internal void Advance(float dt)
        {
            AnimationState s = current;
            if (s == null || s.isCompleted || dt <= 0) return;
            float from = s.currentTime, to = from + dt, length = s.data.duration;
            if (s.playTimes > 0 && to >= s.playTimes * length)
            {
                to = s.playTimes * length;
                s.isCompleted = true;
            }
            s.currentTime = to;
            var events = new List<(float at, EventObject e)>();
            for (int loop = (int)(from / length); loop <= (int)(to / length); loop++)
            {
                if (s.playTimes > 0 && loop >= s.playTimes) break;
                Collect(events, s, EventObject.FRAME_EVENT, s.data.frameEvents, loop * length, from, to);
                Collect(events, s, EventObject.SOUND_EVENT, s.data.soundEvents, loop * length, from, to);
            }
            events.Sort((a, b) => a.at.CompareTo(b.at));
            if (s.isCompleted) events.Add((to, new EventObject { type = EventObject.COMPLETE, animationState = s }));
            foreach (var (_, e) in events)
            {
                if (e.type == EventObject.SOUND_EVENT) UnityFactory.factory.soundEventManager.Dispatch(e);
                else owner.dispatcher.Dispatch(e);
            }
        }

        static void Collect(List<(float, EventObject)> events, AnimationState s, string type, List<(float time, string name)> source, float loopStart, float from, float to)
        {
            foreach (var (time, name) in source)
            {
                float at = loopStart + time;
                if (at >= from && (at < to || (s.isCompleted && at <= to)))
                    events.Add((at, new EventObject { type = type, name = name, animationState = s }));
            }
        }
    }

    public class UnityArmatureComponent : MonoBehaviour
    {
        /// <summary>The clips of this armature by name (host-given placeholder data).</summary>
        public Dictionary<string, AnimationData> animations;
        [System.NonSerialized] internal readonly EventDispatcher dispatcher = new EventDispatcher();
        [System.NonSerialized] Animation _animation;

        public Animation animation => _animation ?? (_animation = new Animation(this));

        public void AddDBEventListener(string type, ListenerDelegate<EventObject> listener) => dispatcher.AddDBEventListener(type, listener);
        public void RemoveDBEventListener(string type, ListenerDelegate<EventObject> listener) => dispatcher.RemoveDBEventListener(type, listener);

        void Update() => animation.Advance(Time.deltaTime);
    }
}
