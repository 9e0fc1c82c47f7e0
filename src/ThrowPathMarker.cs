/*
 * Each frame draws a curve from this object's position through main's throw-object parent, using
 * the start velocity that reaches that point after 1 time unit under the current gravity.
 */
using UnityEngine;

public class ThrowPathMarker : MonoBehaviour 
{
	public int resolution = 1000;
	
	private delegate Vector3 FunctionDelegate(float t);
	
	private GameCore main;
	private Vector3 initSpeed;
	private LineRenderer lineRenderer;

	private void Awake() 
	{
		lineRenderer = gameObject.AddComponent<LineRenderer>();
		// resolution is read only here, so the vertex count is fixed at Awake.
		lineRenderer.SetVertexCount(resolution);
	}

    void Start()
    {
        // GameCore is expected on this same GameObject.
        main = GetComponent<GameCore>();
    }

	void Update()
	{
		// 現在の配置位置と初速度と重力加速度を考慮した弾道が  
		// 目標位置に到着するように初速度を計算  
        Vector3 pos = transform.position;
		Vector3 target = main.ThrowObjectParent.position;

		Vector3 diff = target - pos;
		float t = 1.0f;
		// From p = v*t + g*t*t/2 with t = 1, each axis gets v = diff, with g/2 subtracted on y;
		// e.g. diff.y 0 and gravity -10 give v.y 5.
		initSpeed = new Vector3(diff.x/t,  
                                - Physics.gravity.y*t/2 + diff.y/t, 
                                diff.z/t);

		// リストを生成する関数を呼び出す  
		FunctionDelegate function = new FunctionDelegate(parabola);

		// x 軸座標  
		float x_min=-t*5;  
		// The curve is sampled from parameter -5 to 5, so it runs back before the start and past
		// the target, which is reached at 1.
		float x_max= t*5;  
		// E.g. resolution 1000 gives a step of 0.01, so the last point is at 4.99.
		float dx=(x_max-x_min)/(resolution);  
		
		// 軌道を表示  
		for(int i=0; i<resolution; i++){  
			float x = x_min + dx*i;  
			lineRenderer.SetPosition(i, function(x) + pos);
		}  
	}
						
	Vector3 parabola(float t){
		return new Vector3(initSpeed.x*t, Physics.gravity.y*t*t/2 + initSpeed.y*t, initSpeed.z*t);
	}
	
}
