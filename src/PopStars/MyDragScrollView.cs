/*
 * Subclasses UIDragScrollView without adding or changing any behavior.
 */
using UnityEngine;

namespace Zenmera.PopStars
{
	public class MyDragScrollView : UIDragScrollView 
	{
		
	}
}
