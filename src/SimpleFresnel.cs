using UnityEngine;

public class SimpleFresnel : MonoBehaviour{

	public float fresnelFactor = 1.0f;
	public bool realTimeUpdate = true;

	// Use this for initialization
	void Start () {
		setUniforms();
	}
	
	// Update is called once per frame
	void Update () {
		if(realTimeUpdate)
			setUniforms();
	}

	/// <summary>
	/// The shader property must be named "fresnelFactor". With realTimeUpdate off, only the value
	/// set at Start applies.
	/// </summary>
	void setUniforms(){
		transform.GetComponent<Renderer>().material.SetFloat("fresnelFactor", fresnelFactor);
	}
}
