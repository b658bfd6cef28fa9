/*
 * Field attribute that stores a minimum and maximum as ints or as floats, set by whichever
 * constructor is used. The pair the constructor does not set stays zero.
 */
using UnityEngine;

public class MyRangeAttribute : PropertyAttribute {
	float min_f;
	float max_f;

	int	min_i;
	int	max_i;

	public MyRangeAttribute(int arg_min, int arg_max) {
		this.min_i = arg_min; this.max_i = arg_max;
	}

	public MyRangeAttribute(float arg_min, float arg_max) {
		this.min_f = arg_min; this.max_f = arg_max;
	}

	public float MinF {
		get { return this.min_f; }
	}

	public float MaxF {
		get { return this.max_f; }
	}

	public int MinI {
		get { return this.min_i; }
	}

	public int MaxI {
		get { return this.max_i; }
	}
}
