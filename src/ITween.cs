/*
 * Declares a forward and a reverse tween that implementers must provide.
 */
using UnityEngine;

public interface ITween{
    void StartTween();
    void StartReverseTween(bool desactive);
}
