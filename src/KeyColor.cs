/*
 * Names four key colours, numbered 0 to 3 in declaration order.
 */
using UnityEngine;

public enum KeyColor{
	green,
	blue,
	purple,
	yellow
}
