// Stands in for GoKit (outside code): a Transform rotation tween, done on its Euler angles.
using UnityEngine;

public class RotationTweenProperty : EulerAnglesTweenProperty
{
    public bool useLocalRotation
    {
        get { return useLocalEulers; }
    }

    public RotationTweenProperty(Vector3 endValue, bool isRelative = false, bool useLocalRotation = false) : base(endValue, isRelative, useLocalRotation)
    {
    }
}
