// A small replacement for the UniRx library: only the members this project calls.
using System;
using System.Collections.Generic;
using UniRx.Operators;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UniRx {
    public class Subject<T> {
        readonly List<Action<T>> observers = new List<Action<T>>();

        public void OnNext(T value) {
            foreach (Action<T> observer in observers.ToArray()) {
                observer(value);
            }
        }

        public IDisposable Subscribe(Action<T> onNext) {
            observers.Add(onNext);
            return new Subscription(() => observers.Remove(onNext));
        }

        class Subscription : IDisposable {
            readonly Action dispose;

            public Subscription(Action dispose) {
                this.dispose = dispose;
            }

            public void Dispose() {
                dispose();
            }
        }
    }

    public class CompositeDisposable : IDisposable {
        readonly List<IDisposable> disposables = new List<IDisposable>();

        public void Add(IDisposable item) {
            // An item added after Dispose stays undisposed in this stub, while UniRx's
            // CompositeDisposable disposes it at once.
            disposables.Add(item);
        }

        public void Dispose() {
            disposables.ForEach(d => d.Dispose());
            disposables.Clear();
        }
    }

    public static class DisposableExtensions {
        public static T AddTo<T>(this T disposable, CompositeDisposable container) where T : IDisposable {
            container.Add(disposable);
            return disposable;
        }
    }

    public static class Observable {
        // Emits the frame count once a frame.
        public static Subject<long> EveryUpdate() {
            // In this stub all subscribers share one counter, so a late subscriber sees the
            // current frame count, while UniRx's EveryUpdate counts from 0 for each subscription.
            return EveryUpdateObservable.Runner().frames;
        }
    }

    public static class UnityUIComponentExtensions {
        public static Subject<float> OnValueChangedAsObservable(this Slider slider) {
            Subject<float> values = new Subject<float>();
            // Nothing is emitted on subscribing here, while UniRx's version first emits the
            // slider's current value.
            slider.onValueChanged += values.OnNext;
            return values;
        }
    }
}

namespace UniRx.Operators {
    /// <summary>The hidden MonoBehaviour whose Update drives Observable.EveryUpdate, one per scene.</summary>
    public class EveryUpdateObservable : MonoBehaviour {
        static EveryUpdateObservable runner;
        internal readonly Subject<long> frames = new Subject<long>();
        long count;

        internal static EveryUpdateObservable Runner() {
            if (!runner) {
                runner = new GameObject("[EveryUpdate]").AddComponent<EveryUpdateObservable>();
            }
            return runner;
        }

        void Update() {
            frames.OnNext(count++);
        }
    }
}

namespace UniRx.Triggers {
    /// <summary>The trigger component that the event system calls; the observables below read from it.</summary>
    public class ObservablePointerTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler {
        internal readonly Subject<PointerEventData> enter = new Subject<PointerEventData>(), exit = new Subject<PointerEventData>(),
            down = new Subject<PointerEventData>(), up = new Subject<PointerEventData>(), click = new Subject<PointerEventData>();

        public void OnPointerEnter(PointerEventData eventData) { enter.OnNext(eventData); }
        public void OnPointerExit(PointerEventData eventData) { exit.OnNext(eventData); }
        public void OnPointerDown(PointerEventData eventData) { down.OnNext(eventData); }
        public void OnPointerUp(PointerEventData eventData) { up.OnNext(eventData); }
        public void OnPointerClick(PointerEventData eventData) { click.OnNext(eventData); }
    }

    public static class ObservableTriggerExtensions {
        static ObservablePointerTrigger Trigger(UIBehaviour component) {
            // This gives null, and so an exception, when the object has no trigger, while UniRx
            // adds the trigger component on demand.
            return component.gameObject.GetComponent<ObservablePointerTrigger>();
        }

        public static Subject<PointerEventData> OnPointerEnterAsObservable(this UIBehaviour component) { return Trigger(component).enter; }
        public static Subject<PointerEventData> OnPointerExitAsObservable(this UIBehaviour component) { return Trigger(component).exit; }
        public static Subject<PointerEventData> OnPointerDownAsObservable(this UIBehaviour component) { return Trigger(component).down; }
        public static Subject<PointerEventData> OnPointerUpAsObservable(this UIBehaviour component) { return Trigger(component).up; }
        public static Subject<PointerEventData> OnPointerClickAsObservable(this UIBehaviour component) { return Trigger(component).click; }
    }
}
