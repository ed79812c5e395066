/*
 * Inspector menu action that shifts each step's Hint and RecipeIng one slot later, so A,B,C
 * becomes A,A,B.
 */
using UnityEngine;

public class EditorTime : MonoBehaviour
{
	public Dish dish;


	[ContextMenu("Add")]
	void Add()
	{
		for (int i = dish.Recipee.Length - 1; i >= 1; i--) {
			dish.Recipee [i].Hint = dish.Recipee [i - 1].Hint;
			dish.Recipee [i].RecipeIng = dish.Recipee [i - 1].RecipeIng;
		}
	}
}
