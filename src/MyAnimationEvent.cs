/*
 * Internal interface that requires implementers to provide one SetTexture method.
 */
using UnityEngine;

internal interface MyAnimationEvent {
    void SetTexture();
}
