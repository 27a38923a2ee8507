/*
 * Holds the current state component of type T: Start destroys any existing T on the object, adds a
 * fresh component of NormalStateType and calls Set with the object, and presses are forwarded to
 * it. SetState and NormalStateType overrides must yield a T, else the cast throws
 * InvalidCastException.
 */
using System;
using UnityEngine;

public class SSStateController<T> : SSController where T : SSState
{
    protected T CurrentState { get; private set; }

    public override void Start()
    {
        base.Start();

        SetStateNormal();
        CurrentState.Set(gameObject);
    }

    public void SetState(SSState state)
    {
        CurrentState = (T)state;
    }

    public void SetStateNormal()
    {
        T lastState = GetComponent<T>();

        if (lastState != null)
        {
            Destroy(lastState);
        }

        CurrentState = (T)gameObject.AddComponent(NormalStateType());
    }

    protected virtual void OnPressAnywhere()
    {
        CurrentState.OnPressAnywhere_();
    }

    protected virtual Type NormalStateType()
    {
        return typeof(T);
    }
}
