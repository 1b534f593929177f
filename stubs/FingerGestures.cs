// Stand-in for the FingerGestures touch-input package, which can't be had here: the events that the
// start hands to the scene when a finger goes down or up.
using UnityEngine;

public class FingerDownEvent { public Vector2 Position; }

public class FingerUpEvent { }
