// Stand-in for NGraphics.Custom (not served), a renderer, so a plain one: SvgReader reads an SVG's
// size, viewBox and element tree (groups, paths and other elements with their ids); the object
// model keeps what the app sets on it, transforms are real affine maps, and drawing draws nothing.
using System;
using System.Collections.Generic;
using System.Globalization;
using TextReader = System.IO.TextReader;
using System.Linq;
using System.Xml.Linq;
using NGraphics.Custom.Interfaces;
using NGraphics.Custom.Models;
using NGraphics.Custom.Models.Brushes;
using NGraphics.Custom.Models.Elements;
using NGraphics.Custom.Models.Operations;
using NGraphics.Custom.Models.Transforms;

namespace NGraphics.Custom.Models
{
	public struct Point
	{
		public Point(double x, double y)
		{
			X = x;
			Y = y;
		}

		public double X { get; set; }
		public double Y { get; set; }
	}

	public struct Size
	{
		public Size(double width, double height)
		{
			Width = width;
			Height = height;
		}

		public double Width { get; set; }
		public double Height { get; set; }
	}

	public struct Rect
	{
		public Rect(double x, double y, double width, double height)
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
		}

		public double X { get; set; }
		public double Y { get; set; }
		public double Width { get; set; }
		public double Height { get; set; }
	}

	public struct Color
	{
		public Color(double r, double g, double b, double a)
		{
			R = r;
			G = g;
			B = b;
			A = a;
		}

		/// <summary>"#RRGGBB" or "#RRGGBBAA", alpha last.</summary>
		public Color(string hex)
		{
			hex = hex.TrimStart('#');
			Func<int, double> part = i => int.Parse(hex.Substring(i, 2), NumberStyles.HexNumber) / 255.0;
			R = part(0);
			G = part(2);
			B = part(4);
			A = hex.Length >= 8 ? part(6) : 1;
		}

		public double R { get; }
		public double G { get; }
		public double B { get; }
		public double A { get; }
	}

	public class Pen
	{
		public Pen(Color color, double width)
		{
			Color = color;
			Width = width;
		}

		public Color Color { get; set; }
		public double Width { get; set; }
	}
}

namespace NGraphics.Custom.Models.Brushes
{
	public abstract class Brush
	{
	}

	public class SolidBrush : Brush
	{
		public SolidBrush(Color color)
		{
			Color = color;
		}

		public Color Color { get; set; }
	}
}

namespace NGraphics.Custom.Models.Transforms
{
	/// <summary>The affine map (x, y) -> (A x + C y + E, B x + D y + F).</summary>
	public class Transform
	{
		public Transform(double a, double b, double c, double d, double e, double f)
		{
			A = a;
			B = b;
			C = c;
			D = d;
			E = e;
			F = f;
		}

		public double A { get; }
		public double B { get; }
		public double C { get; }
		public double D { get; }
		public double E { get; }
		public double F { get; }

		public static Transform Translate(double dx, double dy)
		{
			return new Transform(1, 0, 0, 1, dx, dy);
		}

		public static Transform Scale(double sx, double sy)
		{
			return new Transform(sx, 0, 0, sy, 0, 0);
		}

		/// <summary>first * second applies second first, then first.</summary>
		public static Transform operator *(Transform first, Transform second)
		{
			return new Transform(
				first.A * second.A + first.C * second.B,
				first.B * second.A + first.D * second.B,
				first.A * second.C + first.C * second.D,
				first.B * second.C + first.D * second.D,
				first.A * second.E + first.C * second.F + first.E,
				first.B * second.E + first.D * second.F + first.F);
		}

		public Transform GetInverse()
		{
			var det = A * D - B * C;
			return new Transform(D / det, -B / det, -C / det, A / det, (C * F - D * E) / det, (B * E - A * F) / det);
		}

		public Point TransformPoint(Point p)
		{
			return new Point(A * p.X + C * p.Y + E, B * p.X + D * p.Y + F);
		}
	}
}

namespace NGraphics.Custom.Models.Operations
{
	public abstract class PathOperation
	{
		public PathOperation Clone()
		{
			return (PathOperation)MemberwiseClone();
		}
	}

	public class MoveTo : PathOperation
	{
		public Point Start { get; set; }
		public Point End { get; set; }
	}

	public class LineTo : PathOperation
	{
		public Point Start { get; set; }
		public Point End { get; set; }
	}

	public class CurveTo : PathOperation
	{
		public Point Start { get; set; }
		public Point End { get; set; }
		public Point FirstControlPoint { get; set; }
		public Point SecondControlPoint { get; set; }
	}

	public class ArcTo : PathOperation
	{
		public Point Point { get; set; }
		public Size Radius { get; set; }
	}
}

namespace NGraphics.Custom.Models.Elements
{
	public class Element
	{
		public string Id { get; set; }
		public Pen Pen { get; set; }
		public Brush Brush { get; set; }
		public Transform Transform { get; set; }

		public virtual Element Clone()
		{
			return (Element)MemberwiseClone();
		}
	}

	public class Group : Element
	{
		public List<Element> Children { get; set; } = new List<Element>();

		public override Element Clone()
		{
			var clone = (Group)base.Clone();
			clone.Children = Children.Select(child => child.Clone()).ToList();
			return clone;
		}
	}

	public class Path : Element
	{
		public List<PathOperation> Operations { get; set; } = new List<PathOperation>();

		public override Element Clone()
		{
			var clone = (Path)base.Clone();
			clone.Operations = Operations.Select(op => op.Clone()).ToList();
			return clone;
		}
	}
}

namespace NGraphics.Custom.Interfaces
{
	public interface IImage
	{
	}

	public interface ICanvas
	{
		void Transform(Transform t);
	}

	public interface IImageCanvas : ICanvas
	{
		Size Size { get; }
		IImage GetImage();
	}
}

namespace NGraphics.Custom
{
	public class Graphic
	{
		public Size Size;
		public Rect ViewBox;
		public List<Element> Children = new List<Element>();

		public object Clone()
		{
			var clone = (Graphic)MemberwiseClone();
			clone.Children = Children.Select(child => child.Clone()).ToList();
			return clone;
		}

		/// <summary>A copy whose filled and stroked elements all take the given colour.</summary>
		public object Tint(Color color)
		{
			var clone = (Graphic)Clone();
			foreach (var element in Flatten(clone.Children))
			{
				if (element.Brush != null)
				{
					element.Brush = new SolidBrush(color);
				}
				if (element.Pen != null)
				{
					element.Pen = new Pen(color, element.Pen.Width);
				}
			}
			return clone;
		}

		static IEnumerable<Element> Flatten(IEnumerable<Element> elements)
		{
			return elements.SelectMany(e => new[] { e }.Concat(e is Group g ? Flatten(g.Children) : Enumerable.Empty<Element>()));
		}

		public void Draw(ICanvas canvas)
		{
		}
	}
}

namespace NGraphics.Custom.Parsers
{
	public class ValuesParser
	{
		public double ParseNumber(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return 0;
			}
			var digits = new string(value.Trim().TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
			double number;
			return double.TryParse(digits, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? number : 0;
		}
	}

	public class StylesParser
	{
		readonly ValuesParser valuesParser;

		public StylesParser(ValuesParser valuesParser)
		{
			this.valuesParser = valuesParser;
		}

		public Color? ParseColor(string value)
		{
			if (string.IsNullOrEmpty(value) || value == "none" || !value.StartsWith("#"))
			{
				return null;
			}
			var hex = value.TrimStart('#');
			if (hex.Length == 3)
			{
				hex = string.Concat(hex.Select(c => new string(c, 2)));
			}
			return new Color("#" + hex);
		}
	}

	public class SvgReader
	{
		readonly StylesParser stylesParser;
		readonly ValuesParser valuesParser;

		public SvgReader(TextReader reader, StylesParser stylesParser, ValuesParser valuesParser)
		{
			this.stylesParser = stylesParser;
			this.valuesParser = valuesParser;
			var root = XDocument.Load(reader).Root;
			Graphic = new Graphic();
			Graphic.Size = new Size(valuesParser.ParseNumber((string)root.Attribute("width")), valuesParser.ParseNumber((string)root.Attribute("height")));
			var viewBox = ((string)root.Attribute("viewBox") ?? "").Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(valuesParser.ParseNumber).ToArray();
			if (viewBox.Length == 4)
			{
				Graphic.ViewBox = new Rect(viewBox[0], viewBox[1], viewBox[2], viewBox[3]);
			}
			else
			{
				Graphic.ViewBox = new Rect(0, 0, Graphic.Size.Width, Graphic.Size.Height);
			}
			Graphic.Children = ReadChildren(root);
		}

		public Graphic Graphic { get; }

		List<Element> ReadChildren(XElement parent)
		{
			var result = new List<Element>();
			foreach (var node in parent.Elements())
			{
				Element element;
				switch (node.Name.LocalName)
				{
					case "g":
						element = new Group { Children = ReadChildren(node) };
						break;
					case "path":
						// The path's d attribute is not read, so Operations stays empty. The real
						// reader turns path data into move, line, curve and arc operations.
						element = new Path();
						break;
					case "defs":
					case "title":
					case "desc":
						continue;
					default:
						element = new Element();
						break;
				}
				element.Id = (string)node.Attribute("id");
				// Only the fill and stroke attributes are read, and only as # hex colours;
				// anything else gives null and so no brush or pen. The style and transform
				// attributes are ignored, so Element.Transform is never set. The real reader takes
				// colours from style and builds transforms from the transform attribute.
				var fill = stylesParser.ParseColor((string)node.Attribute("fill"));
				if (fill != null)
				{
					element.Brush = new SolidBrush(fill.Value);
				}
				var stroke = stylesParser.ParseColor((string)node.Attribute("stroke"));
				if (stroke != null)
				{
					element.Pen = new Pen(stroke.Value, valuesParser.ParseNumber((string)node.Attribute("stroke-width") ?? "1"));
				}
				result.Add(element);
			}
			return result;
		}
	}
}
