// Stand-in for Android.Graphics, Android.Views and Android.Widget: views keep their layout, colours
// and texts; canvases and bitmaps are sized buffers that record nothing (no renderer here).
using System;
using System.Collections.Generic;
using Android.Content;

namespace Android.Graphics
{
	public struct Color
	{
		public Color(byte r, byte g, byte b, byte a)
		{
			R = r;
			G = g;
			B = b;
			A = a;
		}

		public byte R { get; }
		public byte G { get; }
		public byte B { get; }
		public byte A { get; }

		public static Color Transparent => new Color(0, 0, 0, 0);
	}

	public class PorterDuff
	{
		public enum Mode
		{
			Clear,
			SrcOver,
		}
	}

	public class Paint
	{
	}

	public class Bitmap
	{
		public Bitmap(int width, int height)
		{
			Width = width;
			Height = height;
		}

		public int Width { get; }
		public int Height { get; }
	}

	public class Matrix
	{
		public float TranslateX { get; private set; }
		public float TranslateY { get; private set; }

		public void SetTranslate(float dx, float dy)
		{
			TranslateX = dx;
			TranslateY = dy;
		}
	}

	public class Canvas
	{
		public Canvas(Bitmap bitmap)
		{
			Bitmap = bitmap;
		}

		public Bitmap Bitmap { get; }
		public int Width => Bitmap.Width;
		public int Height => Bitmap.Height;
		public Matrix Matrix { get; set; } = new Matrix();

		/// <summary>
		/// Draws nothing, nor does DrawBitmap; Android would paint the canvas's bitmap.
		/// </summary>
		public void DrawColor(Color color, PorterDuff.Mode mode)
		{
		}

		public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint)
		{
		}
	}
}

namespace Android.Views
{
	[Flags]
	public enum GravityFlags
	{
		NoGravity = 0,
		CenterVertical = 16,
		Start = 8388611,
	}

	public class View
	{
		public View(Context context)
		{
			Context = context;
		}

		public Context Context { get; }
		public ViewGroup Parent { get; internal set; }
		public int Left { get; private set; }
		public int Top { get; private set; }
		public int Right { get; private set; }
		public int Bottom { get; private set; }
		public Android.Graphics.Color BackgroundColor { get; private set; }

		public bool Post(Action action)
		{
			Xamarin.Forms.Device.BeginInvokeOnMainThread(action);
			return true;
		}

		/// <summary>
		/// Lays out at once with the current bounds; Android only schedules a later layout pass.
		/// </summary>
		public void RequestLayout()
		{
			Layout(Left, Top, Right, Bottom);
		}

		public void Layout(int l, int t, int r, int b)
		{
			Left = l;
			Top = t;
			Right = r;
			Bottom = b;
			OnLayout(true, l, t, r, b);
		}

		protected virtual void OnLayout(bool changed, int l, int t, int r, int b)
		{
		}

		/// <summary>
		/// Gives Left and Top within the parent, where Android adds the offsets of all parents.
		/// </summary>
		public void GetLocationInWindow(int[] location)
		{
			location[0] = Left;
			location[1] = Top;
		}

		protected virtual void OnDraw(Android.Graphics.Canvas canvas)
		{
		}

		public void SetBackgroundColor(Android.Graphics.Color color)
		{
			BackgroundColor = color;
		}
	}

	public class ViewGroup : View
	{
		public ViewGroup(Context context) : base(context)
		{
		}

		public List<View> Children { get; } = new List<View>();

		/// <summary>
		/// Android throws if the child already has a parent; this stub does not check.
		/// </summary>
		public void AddView(View child)
		{
			Children.Add(child);
			child.Parent = this;
		}

		public void RemoveView(View child)
		{
			Children.Remove(child);
			child.Parent = null;
		}

		public class LayoutParams
		{
			public const int MatchParent = -1;

			public LayoutParams(int width, int height)
			{
			}
		}
	}
}

namespace Android.Widget
{
	using Android.Views;

	public class TextView : View
	{
		public TextView(Context context) : base(context)
		{
		}

		public string Text { get; set; }
		public string Hint { get; set; }
		public Android.Graphics.Color TextColor { get; private set; }
		public Android.Graphics.Color HintTextColor { get; private set; }
		public GravityFlags Gravity { get; set; }

		public void SetTextColor(Android.Graphics.Color color)
		{
			TextColor = color;
		}

		public void SetHintTextColor(Android.Graphics.Color color)
		{
			HintTextColor = color;
		}
	}

	public class EditText : TextView
	{
		public EditText(Context context) : base(context)
		{
		}
	}
}
