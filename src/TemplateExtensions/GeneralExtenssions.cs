/*
 * Small extension helpers shared by the game: counted loops, in-place list shuffling, name search
 * in a transform hierarchy, component fetching, world bounds of UI rects, button toggling that
 * also switches sound triggers, and delayed actions run as coroutines.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace TemplateExtensions
{
    public static class IntExtensions
    {
        public static void Times(this int count, Action iteration)
        {
            for (int i = 0; i < count; i++)
                iteration();
        }

        /// <summary>
        /// With incrementing false the indices run downward, for example count 3 gives 2, 1, 0; a
        /// count of zero or less calls nothing.
        /// </summary>
        public static void Times(this int count, Action<int> iteration, bool incrementing = true)
        {
            if (incrementing)
                for (int i = 0; i < count; i++)
                    iteration(i);
            else
                for (int i = count - 1; i >= 0; i--)
                    iteration(i);
        }
    }

    public static class ListExtensions
    {
        /// <summary>
        /// One generator shared by every Shuffle call.
        /// </summary>
        private static System.Random rng = new System.Random();

        public static void Shuffle<T>(this List<T> list)
        {
            int n = list.Count;
            // Fisher-Yates: each step swaps position n with a random index in 0..n, so the tail
            // becomes fixed; lists of 0 or 1 items are left as they are.
            while (n > 1)
            {
                n--;
                int k = rng.Next(n + 1);
                T value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
        }
    }

    public static class TransformExtensions {
        /// <summary>
        /// Depth-first, checking the target itself before its children in order, and returns the
        /// first match or null when no node in the hierarchy has that name.
        /// </summary>
        public static Transform Search(this Transform target, string name)
        {
            if (target.name == name) return target;

            for (int i = 0; i < target.childCount; ++i)
            {
                Transform buf = target.GetChild(i).Search(name);
                if (buf != null)
                {
                    return buf;
                }
            }

            return null;
        }
    }

    public static class GameObjectExtensions
    {
        /// <summary>
        /// The referenced component will be returned, or, if none exist,
        /// one will be added and returned instead
        /// </summary>
        public static T AddMissingComponent<T>(this GameObject go) where T : Component
        {
            T component = go.GetComponent<T>();

            if (component == null)
            {
                component = go.AddComponent<T>();
            }
            return component;
        }
    }

    public static class RectTransformExtensions
    {
        public static Bounds GetBounds(this RectTransform rectTransform)
        {
            Vector3[] corners = new Vector3[4];
            // Corners come back clockwise from bottom-left, so 0 and 2 are opposite; their
            // midpoint is the center and their difference the size of the box.
            rectTransform.GetWorldCorners(corners);
            return new Bounds
            {
                center = (corners[0] + corners[2]) / 2,
                size = corners[2] - corners[0]
            };
        }
    }

    public static class ButtonExtensions
    {
        public static void SetInteractable(this Button button, bool interactable)
        {
            button.interactable = interactable;
            var trigger = button.GetComponent<EventTrigger>();
            if (trigger != null)
            {
                foreach (var entry in trigger.triggers)
                {
                    for (int i = 0; i < entry.callback.GetPersistentEventCount(); i++)
                    {
                        // Only listeners whose target is an NTSound are switched, so sounds stop
                        // on a disabled button while other trigger callbacks keep running.
                        if (entry.callback.GetPersistentTarget(i).GetType() == typeof(NTSound))
                        {
                            // RuntimeOnly re-enables the listener for play mode; Off silences it.
                            entry.callback.SetPersistentListenerState(i,
                                interactable ? UnityEventCallState.RuntimeOnly : UnityEventCallState.Off);
                        }
                    }
                }
            }
        }
    }

    public static class MonoBehaviourUtils
    {
        public static void InvokeAction(this MonoBehaviour behaviour, float delay, Action action)
        {
            // The coroutine belongs to behaviour, so it stops and the action never runs if that
            // object is disabled or destroyed before the delay ends.
            var buf = new MonoBehaviourUtilsDelayedCall();
            behaviour.StartCoroutine(buf.DelayedCall(action, delay));
        }
    }

    public class MonoBehaviourUtilsDelayedCall
    {
        public IEnumerator DelayedCall(Action action, float delay)
        {
            // Waits in scaled game time, so a time scale of 0 holds the action back.
            yield return new WaitForSeconds(delay);
            action();
        }
    }
}
