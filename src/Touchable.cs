/*
 * Text subclass whose Awake only defers to the base class.
 */
using UnityEngine;
using UnityEngine.UI;

public class Touchable : Text
{
    protected override void Awake()
    {
        base.Awake();
    }
}
