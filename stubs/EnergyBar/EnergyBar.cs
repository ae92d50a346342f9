// Stand-in for Energy Bar Toolkit (from the Unity asset store), not the real product: only the bar's value,
// kept within its bounds. Nothing is drawn.
using UnityEngine;

public class EnergyBar : MonoBehaviour
{
	public int valueCurrent;
	public int valueMin = 0;
	public int valueMax = 100;

	public void SetValueCurrent(int value)
	{
		valueCurrent = value < valueMin ? valueMin : value > valueMax ? valueMax : value;
	}
}
