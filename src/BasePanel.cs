/*
 * Binds pointer events on UI elements to coroutine tasks that run either on press or after a gaze
 * dwell. Start calls the virtual Init, and OnDestroy disposes every subscription in disposables
 * before it calls Uninit, so subclasses register in Init with AddTo(disposables). On pointer
 * enter, a gaze binding runs BeginGazeTask, which starts DelayTask; on exit, EndGazeTask stops it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UniRx;
using UniRx.Triggers;

public class BasePanel : MonoBehaviour {
    //注视任务
    private Task gazeTask;
    // 当前被凝视的UI对象
    private UIBehaviour gazeElement;

    protected CompositeDisposable disposables = new CompositeDisposable();


    void Start() {
        Init();
    }

    void OnDestroy() {
        disposables.Dispose();
        Uninit();
    }

    // 继承后最好在Start初始化注册
    protected virtual void Init() {}

    // 继承后最好在OnDestory解除注册,回收资源
    protected virtual void Uninit() {}

    /*
     * param uiElement 需要绑定的UI对象
     * param task 任务都行
     * param runOnce Only run once
    */
    protected void BindGazeUITask(UIBehaviour uiElement, IEnumerator task, bool runOnce = true) {
        // pointer enter
        uiElement.OnPointerEnterAsObservable().Subscribe(x => {
            gazeElement = uiElement;
            BeginGazeTask(uiElement, task, runOnce);
        }).AddTo(disposables);

        // poniter exit
        uiElement.OnPointerExitAsObservable().Subscribe(x => {
            gazeElement = null;
            EndGazeTask();
        }).AddTo(disposables);
    }

    protected void BindNormalUITask(UIBehaviour uiElement, IEnumerator task) {
        uiElement.OnPointerDownAsObservable().Subscribe(x => {
            // Each press hands Task.Get the result of ObjectHelper.DeepCopy(task) rather than the
            // bound task object, which stays in the closure for the next press.
            IEnumerator uiTask = ObjectHelper.DeepCopy(task);
            Task.Get(uiTask);
        }).AddTo(disposables);
    }
            
    /// <summary>
    /// Stops any earlier gaze task first, so only the newest dwell can complete; the gaze is
    /// started at the element's position and rotation before DelayTask is launched.
    /// </summary>
    protected void BeginGazeTask(UIBehaviour uiElement, IEnumerator task, bool runOnce = true) {
        gazeElement = uiElement;
        // end current gaze timer
        if (gazeTask != null) {
            gazeTask.Stop();
        }
        // start new watching task
        if (gazeElement != null) {
            Singleton<GazeService>.Instance.StartGaze(gazeElement.transform.position, gazeElement.transform.rotation);
        }
        gazeTask = Task.Get(DelayTask(0.5f, task, runOnce));

    }

    protected bool GazeTaskRunning() {
        return gazeTask != null;
    }

    protected void EndGazeTask() {
        // end current gaze timer
        if (gazeTask != null) {
            gazeTask.Stop();
            gazeTask = null;
        }
        Singleton<GazeService>.Instance.EndGaze();
    }

    protected IEnumerator DelayTask(float delay, IEnumerator task, bool runOnce) {

        while (true) {
            // Polls once per frame until GazeService reports the dwell complete; only then is the
            // copied task started.
            if (!Singleton<GazeService>.Instance.UpdateGazeProgress()) {
                yield return null;
                continue;
            }
            IEnumerator uiTask = ObjectHelper.DeepCopy(task);
            Task.Get(uiTask);
            //执行一次
            if (runOnce) {
                break;
            }

            // When repeating, waits one frame and restarts the gaze at gazeElement's pose, so the
            // task fires again after each full dwell until pointer exit stops this coroutine.
            yield return null;
            //重新开始注视
            Singleton<GazeService>.Instance.StartGaze(gazeElement.transform.position, gazeElement.transform.rotation);
        }
        //退出结束凝视
        EndGazeTask();
    }
}
