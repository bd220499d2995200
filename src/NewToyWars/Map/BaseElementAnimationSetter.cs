/*
 * Pending state lives only behind the two abstract hooks IsPendingAnimationLocally and
 * SetIsPendingAnimationLocally, and every query, removal and queue here reads or writes it through
 * them. The bulk methods walk EnumerateElements and EnumerateAnimations, so they never see an
 * element or animation those enumerations leave out, while the single-item Add, Remove and Has
 * methods reach any identification. CreateQueue reads the same flags to build PlayActionContainer
 * steps for an AnimationPlayer. It also changes each element's look while it builds, so the look
 * is set before any step plays.
 */
using System;
using System.Collections.Generic;

namespace peldador.NewToyWars.Map
{
    /// <summary>
    /// Keeps which animations are pending for which map elements, one saved flag per element and
    /// animation, and turns the pending ones into a queue for an AnimationPlayer.
    /// </summary>
    public abstract class BaseElementAnimationSetter<TIdentification, TElement, TAnimationType>
        where TIdentification : IComparable<TIdentification>
        where TElement : IElementAnimationPlayer<TAnimationType, TIdentification>
    {
        #region Construtores

        protected BaseElementAnimationSetter()
        {
        }

        #endregion Construtores

        #region Métodos e Funções

        protected abstract bool IsPendingAnimationLocally(TIdentification identification, TAnimationType animationType);

        protected abstract void SetIsPendingAnimationLocally(TIdentification identification, TAnimationType animationType, bool isPending);

        /// <summary>
        /// The order in which an element's pending animations are played.
        /// </summary>
        protected abstract IEnumerable<TAnimationType> EnumerateAnimations();

        protected abstract IEnumerable<TIdentification> EnumerateElements();

        /// <summary>
        /// Virtual, but the shown setters route every single-item check and change through the two
        /// protected hooks.
        /// </summary>
        public virtual bool HasAnimationPending(TIdentification element, TAnimationType animation)
        {
            return this.IsPendingAnimationLocally(element, animation);
        }

        public virtual void AddPendingAnimation(TIdentification element, TAnimationType animation)
        {
            this.SetIsPendingAnimationLocally(element, animation, true);
        }

        public virtual void RemovePendingAnimation(TIdentification element, TAnimationType animation)
        {
            this.SetIsPendingAnimationLocally(element, animation, false);
        }

        /// <summary>
        /// Returns as soon as one element has a pending animation; with no elements enumerated it
        /// returns false.
        /// </summary>
        public bool HasAnyAnimationPending()
        {
            foreach (var element in this.EnumerateElements())
            {
                if (this.HasAnyAnimationPending(element))
                {
                    return true;
                }
            }

            return false;
        }

        public bool HasAnyAnimationPending(TIdentification element)
        {
            foreach (var animation in this.EnumerateAnimations())
            {
                if (this.IsPendingAnimationLocally(element, animation))
                {
                    return true;
                }
            }

            return false;
        }

        public void RemovePendingAnimations(TIdentification element)
        {
            // A filter that accepts everything, so every animation listed by EnumerateAnimations
            // is cleared for the element.
            this.RemovePendingAnimations(element, animation => true);
        }

        /// <summary>
        /// Removes the pending animations of the element that the filter accepts.
        /// </summary>
        public void RemovePendingAnimations(TIdentification element, Func<TAnimationType, bool> filter)
        {
            foreach (var animation in this.EnumerateAnimations())
            {
                // A flag is only written when it is set, so animations already not pending cause
                // no write.
                if (filter(animation) && this.IsPendingAnimationLocally(element, animation))
                {
                    this.SetIsPendingAnimationLocally(element, animation, false);
                }
            }
        }

        public void ClearAllPendingAnimations()
        {
            // Only elements yielded by EnumerateElements are cleared; flags kept for any other
            // identification stay set.
            foreach (var element in this.EnumerateElements())
            {
                this.RemovePendingAnimations(element);
            }
        }

        /// <summary>
        /// Elements in identification order, each with its pending animations in the order of
        /// EnumerateAnimations. Each element is prepared with its first pending animation; the
        /// pending state itself is left as it is.
        /// </summary>
        public Queue<BasePlayActionContainer> CreateQueue(TElement[] elements)
        {
            // Sorting a clone leaves the caller's array order alone; the copy is shallow, so the
            // same element objects are prepared and queued.
            var sortedElements = (TElement[])elements.Clone();
            // Orders by identification, e.g. ids 3, 1, 2 give queue order 1, 2, 3; Array.Sort is
            // not stable, so equal identifications may come in either order.
            Array.Sort(sortedElements, (first, second) => first.Identification.CompareTo(second.Identification));

            var queue = new Queue<BasePlayActionContainer>();
            foreach (var element in sortedElements)
            {
                var pendingAnimations = new List<TAnimationType>();
                foreach (var animation in this.EnumerateAnimations())
                {
                    if (this.IsPendingAnimationLocally(element.Identification, animation))
                    {
                        pendingAnimations.Add(animation);
                    }
                }

                // An element with nothing pending adds no step and is not prepared, so its current
                // look stays.
                if (pendingAnimations.Count == 0)
                {
                    continue;
                }

                // Each element is prepared once, with its first pending animation, at build time
                // rather than when its steps play.
                element.PrepareForPlayingMapElementAnimation(pendingAnimations[0]);
                foreach (var animation in pendingAnimations)
                {
                    // The play time is read now and fixed in the step; the player waits that long
                    // before the next step when Run returns false.
                    queue.Enqueue(new PlayActionContainer<TAnimationType, TIdentification>(element, animation, element.GetMapElementPlayTime(animation)));
                }
            }

            return queue;
        }

        #endregion Métodos e Funções
    }
}
