/*
 * Keeps an int twice, once plain and once shifted by Offset, and treats any mismatch between the
 * two as tampering by raising the static Hack flag shared by all instances. Reads go through Get,
 * which returns -1 once the flag is set. The operators check their operands the same way and
 * return plain ints, while Add, Sub, Mul and Div update both copies so they stay paired.
 */
using UnityEngine;

public class GuardedInt : MonoBehaviour {
	private int myInt ;
	private int myIntEx;
	public static bool Hack;
	public GuardedInt(){
		myInt = 0;
		myIntEx = Offset;
	}
	public GuardedInt(int c){
		myInt = c;
		myIntEx = c + Offset;
	}
	/// <summary>
	/// Every pair is checked against the current Offset, so changing it after values are stored
	/// makes existing pairs mismatch.
	/// </summary>
	public static int Offset = 10;

	public void Set(int c){
		// Writes only if the pair still matches. Otherwise the value stays and Hack is raised.
		if (myInt == myIntEx - Offset) {
			myInt = c;
			myIntEx = c + Offset;
		} else {
			Hack = true;
		}
	}
	/// <summary>
	/// Rewrites both copies without a check, which re-pairs a mismatched value.
	/// </summary>
	public void Setup(int c){
		myInt = c;
		myIntEx = c + Offset;
	}
	public int Get(){
		if (Hack == false) {
			if (myInt == myIntEx - Offset) {
				return myInt;
			} else {
				Hack = true;
				return -1;
			}
		} else {
			return -1;
		}
	}
	public int GetNativeEx(){
		return myIntEx;
	}
	public int GetEx(){
		return myIntEx - Offset;
	}
	public void Add(int c){
		myInt += c;
		myIntEx += c;
	}
	public void Sub(int c){
		myInt -= c;
		myIntEx -= c;
	}
	public void Mul(int c){
		myInt = myInt * c;
		// Example: stored 3 is kept as 3 and 13, and multiplying by 4 gives 12 and (13-10)*4+10 =
		// 22.
		myIntEx = (myIntEx - Offset) * c + Offset;
	}
	public void Div(int c){
		myInt = myInt / c;
		myIntEx = (myIntEx - Offset) / c + Offset;
	}
	public static int operator +(GuardedInt a, GuardedInt c){
		// Once Hack is set, Get gives -1 while GetEx gives the stored value, so this check fails
		// unless that value is -1 and the result is -1.
		if (a.Get () == a.GetEx () && c.Get () == c.GetEx ()) {
			return a.Get () + c.Get ();
		} else {
			Hack = true;
			return -1;
		}
	}
	public static int operator +(int a, GuardedInt c){
		if (c.Get () == c.GetEx ()) {
			return a + c.Get ();
		} else {
			Hack = true;
			return -1;
		}
	}
	public static int operator +(GuardedInt c, int a){
		if (c.Get () == c.GetEx ()) {
			return a + c.Get ();
		} else {
			Hack = true;
			return -1;
		}
	}
	public static int operator -(GuardedInt a, GuardedInt c){
		if (a.Get () == a.GetEx () && c.Get () == c.GetEx ()) {
			return a.Get () - c.Get ();
		} else {
			Hack = true;
			return -1;
		}
	}
	public static int operator -(int a, GuardedInt c){
		if (c.Get () == c.GetEx ()) {
			return a - c.Get ();
		} else {
			Hack = true;
			return -1;
		}
	}
	public static int operator -(GuardedInt c, int a){
		if (c.Get () == c.GetEx ()) {
			return c.Get () - a;
		} else {
			Hack = true;
			return -1;
		}
	}
	public static int operator *(GuardedInt a, GuardedInt c){
		if (a.Get () == a.GetEx () && c.Get () == c.GetEx ()) {
			return a.Get () * c.Get ();
		} else {
			Hack = true;
			return -1;
		}
	}
	public static int operator *(int a, GuardedInt c){
		if (c.Get () == c.GetEx ()) {
			return a * c.Get ();
		} else {
			Hack = true;
			return -1;
		}
	}
	public static int operator *(GuardedInt c, int a){
		if (c.Get () == c.GetEx ()) {
			return c.Get () * a;
		} else {
			Hack = true;
			return -1;
		}
	}
	public static int operator /(GuardedInt a, GuardedInt c){
		if (a.Get () == a.GetEx () && c.Get () == c.GetEx ()) {
			return a.Get () / c.Get ();
		} else {
			Hack = true;
			return -1;
		}
	}
	public static int operator /(int a, GuardedInt c){
		if (c.Get () == c.GetEx ()) {
			return a / c.Get ();
		} else {
			Hack = true;
			return -1;
		}
	}
	public static int operator /(GuardedInt c, int a){
		if (c.Get () == c.GetEx ()) {
			return c.Get () / a;
		} else {
			Hack = true;
			return -1;
		}
	}
}
