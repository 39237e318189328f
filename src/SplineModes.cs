/*
 * Enums choosing a spline path's end behaviour and a Bezier control-point mode.
 */
using UnityEngine;

public enum SplinePathMode {
	Once,
	Loop,
	PingPong
}

public enum BezierControlPointMode {
	Free,
	Aligned,
	Mirrored
}
