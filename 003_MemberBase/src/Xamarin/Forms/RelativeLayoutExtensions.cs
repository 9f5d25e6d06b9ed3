/*
 * Lets a RelativeLayout child be added with four plain functions of the parent layout for x, y,
 * width and height. Each function is wrapped with Constraint.RelativeToParent, so its value is
 * computed from the parent.
 */
using System;
using Xamarin.Forms;

namespace Xamarin.Forms
{
    public static class RelativeLayoutExtensions
    {
		public static void Add (this RelativeLayout.IRelativeList<View> relativeLayoutChildren, View view, Func<RelativeLayout, double> x, Func<RelativeLayout, double> y, Func<RelativeLayout, double> width, Func<RelativeLayout, double> height)
		{
            relativeLayoutChildren.Add(view, Constraint.RelativeToParent(x), Constraint.RelativeToParent(y), Constraint.RelativeToParent(width), Constraint.RelativeToParent(height));
		}
    }
}
