/*
 * Maps plot points into a pixel area of the given size, flipping y so larger values land higher.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPlotTransform
{

	public Rect rect = new Rect (-10, 10,-10, 10);
	public IntVector2 size=new IntVector2(200, 100);

	public List<Vector3> TransformPoints(List <Vector3> points){
		List<Vector3> transPoints = new List<Vector3> (points);
		for (int i = 0; i < transPoints.Count; i++) {
			// rect packs the x range as x..y and the y range as width..height, and z is dropped;
			// with the defaults, point (0,0) maps to (100,50).
			transPoints[i] = new Vector3((transPoints[i].x - rect.x)*(size.x/(rect.y-rect.x)), -((transPoints[i].y-rect.width)*(size.y/(rect.height-rect.width))-size.y),0);
		}
		return transPoints;
	}

}
