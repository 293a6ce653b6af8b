/*
 * Holds one pair of ints: the first is set at construction, and SetSecond sets the second.
 */
using UnityEngine;

namespace com.solmelix{
	public class structPares {
		public bool bloq;
		public int primer;
		public int segundo;
	
		public structPares(int num){

			primer = num;
		}

		public void SetSecond(int num){

			segundo = num;
		}
	}
}
