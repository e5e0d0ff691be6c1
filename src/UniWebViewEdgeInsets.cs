/*
 * Holds four integer edge margins with value equality: Equals compares all four sides, the
 * operators go through Equals with null handling, and the hash sums the sides.
 */
using System;
using UnityEngine;

[Serializable]
public class UniWebViewEdgeInsets {

	public int top;
	public int left;
	public int bottom;
	public int right;

	public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight){
		top = aTop;
		left = aLeft;
		bottom = aBottom;
		right = aRight;
	}

	public override int GetHashCode() {
		// Insets with equal sums, such as (1,2,3,4) and (4,3,2,1), share a hash, but Equals still
		// tells them apart.
		return (top + left + bottom + right).GetHashCode();
	}

	public override bool Equals(object obj) {
		if (obj == null || GetType() != obj.GetType()) {
			return false;
		}
		
		UniWebViewEdgeInsets inset = (UniWebViewEdgeInsets)obj;
		return  top == inset.top &&
				left == inset.left &&
				bottom == inset.bottom &&
				right == inset.right;
	}
	
	public static  bool operator == (UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2) {
		if (ReferenceEquals(inset1, null)) {
			return ReferenceEquals(inset2, null);
		}
		return inset1.Equals(inset2);
	}
	
	public static bool operator != (UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2) {
		return !(inset1 == inset2);
	}

}
