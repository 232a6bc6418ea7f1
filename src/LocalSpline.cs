/*
 * Places a UI target on a Catmull-Rom curve through the local positions of the Points transforms.
 * Setup copies those positions and repeats the first and last, so every segment has neighbours for
 * its tangents. GetHermiteAtTime maps a 0–1 parameter to one segment and evaluates it, and
 * SetPosition applies the result to Target. In the editor, OnDrawGizmos rebuilds the nodes, draws
 * the curve and moves Target.
 */
using System.Collections.Generic;
using UnityEngine;
 
internal class LocalSplineNode {
	
	public Vector2 Point;
	
	public LocalSplineNode(RectTransform p) {
		// The position is copied here, so later moves of the transform are ignored until Setup
		// runs again.
		Point = p.localPosition;
	}
}
 
internal class LocalSpline : MonoBehaviour {
	
	public RectTransform Target;
	[Range(0.0f, 1.0f)]
	public float SplinePos;
	
	public RectTransform[] Points = new RectTransform[2];
	
	private readonly List<LocalSplineNode> _points = new List<LocalSplineNode>();
	
	void Awake() {
		Setup();
	}
	
	#region debug
	
	void OnDrawGizmos() {
		
		Setup();
		if (_points.Count==0) return;
		
		Vector2 prevPos = _points[1].Point;
		float range = 1.0f;
		
		RectTransform rect = transform as RectTransform;
		
		Gizmos.color = Color.red;
		
		// Samples t from 0 to 1 in 101 steps and joins them with 100 red lines, offset from this
		// rect's world position.
		for (int i = 0; i <= 100; i++) {
			Vector2 newPos = GetHermiteAtTime(i*range/100.0f);
			
			Vector3 a;
			RectTransformUtility.ScreenPointToWorldPointInRectangle(rect, rect.TransformVector(prevPos), Camera.main, out a);
			Vector3 b;
			RectTransformUtility.ScreenPointToWorldPointInRectangle(rect, rect.TransformVector(newPos), Camera.main, out b);
			
			Gizmos.DrawLine(rect.position + rect.TransformVector(prevPos),
				             rect.position + rect.TransformVector(newPos));
			prevPos = newPos;
		}
		
		// Also lets the SplinePos slider preview Target's placement in the editor.
		DoUpdate();
	}
	
	#endregion
	
	public void Setup() {
		
		_points.Clear();
		
		if (Points==null) return;
		
		foreach (RectTransform p in Points) {
			if (p != null) {
				_points.Add(new LocalSplineNode(p));
			}
		}
		
		// Points A,B,C become A,A,B,C,C; the repeated ends act as outer neighbours for the end
		// tangents.
		if (_points.Count > 1) { 
			_points.Insert(0, _points[0]);
			_points.Add(_points[_points.Count - 1]);
		} else {
			_points.Clear();
		}
	}
	
	/// <summary>
	/// Needs the padded list to be non-empty. Example with A,A,B,C,C and t=0.75: two segments of
	/// range 0.5, first index 1, local t 0.5, index then 2, so it blends B to C with neighbours A
	/// and C.
	/// </summary>
	private Vector2 GetHermiteAtTime(float t) {
		if (t <= 0.0f) return _points[0].Point;
		if (t >= 1.0f) return _points[_points.Count-1].Point;
		
		float range = 1.0f/(_points.Count - 3);
		int firstKeyIndex = (int)((_points.Count - 3)*t);
		
		if (firstKeyIndex == _points.Count - 2) return _points[_points.Count-1].Point;
		
		t -= firstKeyIndex * range;
		t /= range;
		
		++firstKeyIndex;
		
		
		float t2 = t*t;
		float t3 = t2*t;
	
		Vector2 p0 = _points[firstKeyIndex-1].Point;
		Vector2 p1 = _points[firstKeyIndex].Point;
		Vector2 p2 = _points[firstKeyIndex+1].Point;
		Vector2 p3 = _points[firstKeyIndex+2].Point;
		
		float magicNumber = 0.5f;
		// Half the difference of each node's neighbours gives the Catmull-Rom tangents.
		Vector2 v0 = magicNumber*(p2 - p0);
	 	Vector2 v1 = magicNumber*(p3 - p1); 
		
		float dd = 2.0f*t3 - 3.0f*t2 + 1.0f;
		float b = -2.0f*t3 + 3.0f*t2;
		float c = t3 - 2.0f*t2 + t;
		float d = t3 - t2;
		
		return dd*p1 + b*p2 + c*v0 + d*v1;
	}
	
	#region public's update
	
	void DoUpdate() {
		if (Target != null) {
			Target.transform.localPosition = GetHermiteAtTime(SplinePos);
		}
	}
	
	public void SetPosition(float pos) {
		SplinePos = pos;
		if (Target != null) {
			Target.transform.localPosition = GetHermiteAtTime(SplinePos);
		}
	}
	
	#endregion
}
