using UnityEngine;

/// <summary>
/// Base of the scene managers: TransitionManager tells them when their scene's transition has
/// ended and keeps the data the previous scene handed over.
/// </summary>
public class BaseSceneManager : MonoBehaviour
{
    public virtual void OnTransitionDone()
    {
    }

    /// <summary>
    /// Null when nothing was handed over or it is of another type.
    /// </summary>
    protected T CatchDataFromPreviousScene<T>() where T : class, SceneDataPacker
    {
        return SingletonMonoBehaviour<TransitionManager>.Instance.GetSceneDataPacker<T>();
    }
}
