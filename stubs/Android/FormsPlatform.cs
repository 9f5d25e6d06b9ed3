// Stand-in for Xamarin.Forms.Platform.Android: Forms.Init installs Xamarin.Forms' platform services
// for plain .NET (one main-thread queue that BeginInvokeOnMainThread, timers and async
// continuations run on, named sizes, system resources, runtime platform Android), the activity
// that loads the Application, and the renderer bases with the members the app's renderers use.
// Native views are the Android stand-in's views; nothing is drawn.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Widget;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public class ExportRendererAttribute : HandlerAttribute
	{
		public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
		{
			Handler = handler;
			Target = target;
		}

		public Type Handler { get; }
		public Type Target { get; }
	}

	public static class Forms
	{
		public static Context Context { get; private set; }
		public static bool IsInitialized { get; private set; }

		public static void Init(Context activity, Android.OS.Bundle bundle)
		{
			Context = activity;
			if (IsInitialized)
			{
				return;
			}
			IsInitialized = true;
			Device.PlatformServices = new Xamarin.Forms.Platform.Android.PlatformServices();
			// The idiom is always Phone here, while Xamarin.Forms picks Tablet when the smallest
			// screen width is at least 600 dp.
			Device.SetIdiom(TargetIdiom.Phone);
			Device.Info = new Xamarin.Forms.Platform.Android.DeviceInfo();
			DependencyService.Register<ISystemResourcesProvider, Xamarin.Forms.Platform.Android.SystemResourcesProvider>();
			ExpressionSearch.Default = new Xamarin.Forms.Platform.Android.ExpressionSearch();
		}
	}
}

namespace Xamarin.Forms.Platform.Android
{
	/// <summary>
	/// The app's main thread: one thread running queued work in order, with a synchronization
	/// context so that async continuations come back to it.
	/// </summary>
	public static class MainThread
	{
		static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
		static readonly Thread thread;
		static readonly SynchronizationContext context = new MainSynchronizationContext();
		static int busy;

		public static event Action<Exception> UnhandledException = e => Console.Error.WriteLine(e);

		static MainThread()
		{
			thread = new Thread(Run) { IsBackground = true, Name = "main" };
			thread.Start();
		}

		public static bool IsCurrent => Thread.CurrentThread == thread;

		/// <summary>Whether an animation is running (the ticker is on).</summary>
		public static bool Animating { get; internal set; }

		static void Run()
		{
			SynchronizationContext.SetSynchronizationContext(context);
			foreach (var action in queue.GetConsumingEnumerable())
			{
				try
				{
					action();
				}
				catch (Exception e)
				{
					UnhandledException(e);
				}
				finally
				{
					Interlocked.Decrement(ref busy);
				}
			}
		}

		public static void Post(Action action)
		{
			Interlocked.Increment(ref busy);
			queue.Add(action);
		}

		/// <summary>Runs the function on the main thread and waits for it.</summary>
		public static T Invoke<T>(Func<T> function)
		{
			if (IsCurrent)
			{
				return function();
			}
			var done = new TaskCompletionSource<T>();
			Post(() =>
			{
				try
				{
					done.SetResult(function());
				}
				catch (Exception e)
				{
					done.SetException(e);
				}
			});
			return done.Task.GetAwaiter().GetResult();
		}

		public static void Invoke(Action action) => Invoke(() => { action(); return 0; });

		/// <summary>Waits until nothing is queued or running for a short while.</summary>
		public static bool WaitIdle(TimeSpan timeout, TimeSpan quiet)
		{
			var deadline = DateTime.UtcNow + timeout;
			var idleSince = DateTime.UtcNow;
			while (DateTime.UtcNow < deadline)
			{
				if (Volatile.Read(ref busy) != 0)
				{
					idleSince = DateTime.UtcNow;
				}
				else if (DateTime.UtcNow - idleSince >= quiet)
				{
					return true;
				}
				Thread.Sleep(5);
			}
			return false;
		}

		class MainSynchronizationContext : SynchronizationContext
		{
			public override void Post(SendOrPostCallback d, object state) => MainThread.Post(() => d(state));
			public override void Send(SendOrPostCallback d, object state) => MainThread.Invoke(() => d(state));
			public override SynchronizationContext CreateCopy() => this;
		}
	}

	/// <summary>Finds the objects of a type that an expression reads its members from (the views a
	/// relative layout constraint depends on).</summary>
	class ExpressionSearch : System.Linq.Expressions.ExpressionVisitor, IExpressionSearch
	{
		readonly List<object> found = new List<object>();

		public List<T> FindObjects<T>(System.Linq.Expressions.Expression expression) where T : class
		{
			found.Clear();
			Visit(expression);
			return found.OfType<T>().Distinct().ToList();
		}

		protected override System.Linq.Expressions.Expression VisitMember(System.Linq.Expressions.MemberExpression node)
		{
			if (node.Expression is System.Linq.Expressions.ConstantExpression || node.Expression is System.Linq.Expressions.MemberExpression)
			{
				found.Add(System.Linq.Expressions.Expression.Lambda(node).Compile().DynamicInvoke());
			}
			return base.VisitMember(node);
		}
	}

	class AndroidTicker : Ticker
	{
		Timer timer;

		protected override void EnableTimer()
		{
			MainThread.Animating = true;
			// Frames tick every 16 ms from a thread-pool timer that posts to the main queue, not
			// from an Android animator tied to the display.
			timer = new Timer(_ => MainThread.Post(() => SendSignals()), null, 0, 16);
		}

		protected override void DisableTimer()
		{
			timer?.Dispose();
			timer = null;
			MainThread.Animating = false;
		}
	}

	class DeviceInfo : Xamarin.Forms.Internals.DeviceInfo
	{
		/// <summary>
		/// Screen values are fixed at 1080 by 1920 pixels and scale 3 (360 by 640 units), where
		/// Xamarin.Forms reads the display's metrics.
		/// </summary>
		public override Size PixelScreenSize => new Size(1080, 1920);
		public override Size ScaledScreenSize => new Size(360, 640);
		public override double ScalingFactor => 3;
	}

	class SystemResourcesProvider : ISystemResourcesProvider
	{
		/// <summary>
		/// Returns an empty dictionary, so the Device.Styles keys resolve to nothing, while
		/// Xamarin.Forms fills them with its built-in styles.
		/// </summary>
		public IResourceDictionary GetSystemResources() => new ResourceDictionary();
	}

	public class PlatformServices : IPlatformServices
	{
		public bool IsInvokeRequired => !MainThread.IsCurrent;
		/// <summary>
		/// Always Light here, while Xamarin.Forms reads the system's night mode.
		/// </summary>
		public OSAppTheme RequestedTheme => OSAppTheme.Light;
		public string RuntimePlatform => Device.Android;

		public void BeginInvokeOnMainThread(Action action) => MainThread.Post(action);

		public Ticker CreateTicker() => new AndroidTicker();

		public Assembly[] GetAssemblies() => System.AppDomain.CurrentDomain.GetAssemblies();

		public string GetHash(string input) => GetMD5Hash(input);

		public string GetMD5Hash(string input)
		{
			using (var md5 = MD5.Create())
			{
				return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
			}
		}

		public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
		{
			switch (size)
			{
				case NamedSize.Micro: return 10;
				case NamedSize.Small: case NamedSize.Caption: return 12;
				case NamedSize.Medium: case NamedSize.Body: case NamedSize.Subtitle: return 16;
				case NamedSize.Large: return 22;
				case NamedSize.Title: return 24;
				default: return 14;
			}
		}

		public Color GetNamedColor(string name) => Color.Default;

		public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
		{
			using (var client = new HttpClient())
			{
				var response = await client.GetAsync(uri, cancellationToken);
				return await response.Content.ReadAsStreamAsync();
			}
		}

		public IIsolatedStorageFile GetUserStoreForApplication() => new IsolatedStorageFile();

		public void OpenUriAction(Uri uri)
		{
			// Only records the URI, while Xamarin.Forms starts an activity to view it.
			lock (OpenedUris)
			{
				OpenedUris.Add(uri);
			}
		}

		/// <summary>The URIs the app handed to the system to open (browser, store).</summary>
		public static List<Uri> OpenedUris { get; } = new List<Uri>();

		public void StartTimer(TimeSpan interval, Func<bool> callback)
		{
			Timer timer = null;
			timer = new Timer(_ => MainThread.Post(() =>
			{
				if (!callback())
				{
					timer.Dispose();
				}
			}), null, interval, interval);
		}

		public void QuitApplication()
		{
		}

		/// <summary>No native views measure here: text is measured at half its font size per character.</summary>
		public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
		{
			// For a Label reading "Hello" at font size 20, the width is 5 × 20 × 0.5 = 50, capped
			// at widthConstraint, and the height is 20 × 1.2 = 24. A view without text asks for 40
			// by 40.
			var text = (view as Label)?.Text ?? (view as Button)?.Text ?? (view as Entry)?.Text ?? (view as Entry)?.Placeholder;
			var fontSize = (view as Label)?.FontSize ?? (view as Button)?.FontSize ?? 14;
			var size = text == null ? new Size(40, 40) : new Size(Math.Min(text.Length * fontSize * 0.5, widthConstraint), fontSize * 1.2);
			return new SizeRequest(size);
		}
	}

	/// <summary>The app's own storage (Xamarin.Forms' image cache): a folder in the app's data.</summary>
	class IsolatedStorageFile : IIsolatedStorageFile
	{
		static string Full(string path) => Path.Combine(Context.DataDirectory, "isolated", path);

		public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
		public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
		public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
		public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
		public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(File.Open(Full(path), mode, access));
		public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(File.Open(Full(path), mode, access, share));
	}

	public class FormsApplicationActivity : global::Android.App.Activity
	{
		public Application Application { get; private set; }

		protected void LoadApplication(Application application)
		{
			// Only stores the application and sets Application.Current. Unlike Xamarin.Forms, it
			// sets up no platform and renders no main page.
			Application = application;
			Application.Current = application;
		}
	}

	public static class ColorExtensions
	{
		public static global::Android.Graphics.Color ToAndroid(this Color color)
		{
			return new global::Android.Graphics.Color((byte)(color.R * 255), (byte)(color.G * 255), (byte)(color.B * 255), (byte)(color.A * 255));
		}
	}

	public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
	{
		public ElementChangedEventArgs(TElement oldElement, TElement newElement)
		{
			OldElement = oldElement;
			NewElement = newElement;
		}

		public TElement OldElement { get; }
		public TElement NewElement { get; }
	}

	public interface IVisualElementRenderer
	{
		VisualElement Element { get; }
		void SetElement(VisualElement element);
	}

	public class VisualElementRenderer<TElement> : global::Android.Views.ViewGroup, IVisualElementRenderer where TElement : VisualElement
	{
		public VisualElementRenderer() : base(Forms.Context)
		{
		}

		public TElement Element { get; private set; }

		VisualElement IVisualElementRenderer.Element => Element;

		public void SetElement(VisualElement element)
		{
			var old = Element;
			if (old != null)
			{
				old.PropertyChanged -= OnElementPropertyChanged;
			}
			Element = (TElement)element;
			OnElementChanged(new ElementChangedEventArgs<TElement>(old, Element));
			if (Element != null)
			{
				Element.PropertyChanged += OnElementPropertyChanged;
			}
		}

		protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
		{
		}

		protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
		}
	}

	public class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView>
		where TView : View
		where TNativeView : global::Android.Views.View
	{
		public TNativeView Control { get; private set; }

		protected void SetNativeControl(TNativeView control)
		{
			Control = control;
			AddView(control);
		}
	}

	public class PageRenderer : VisualElementRenderer<Page>
	{
	}

	public class FrameRenderer : VisualElementRenderer<Frame>
	{
	}

	public class DefaultRenderer : VisualElementRenderer<VisualElement>
	{
	}

	public class EntryRenderer : ViewRenderer<Entry, EditText>
	{
		protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
		{
			if (Control == null && e.NewElement != null)
			{
				// The EditText gets the entry's text and placeholder once. Later changes never
				// reach it, because OnElementPropertyChanged is empty here, unlike Xamarin.Forms,
				// which keeps the two in step.
				SetNativeControl(new EditText(Context) { Text = e.NewElement.Text, Hint = e.NewElement.Placeholder });
			}
			base.OnElementChanged(e);
		}
	}

	public class EditorRenderer : ViewRenderer<Editor, EditText>
	{
		protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
		{
			if (Control == null && e.NewElement != null)
			{
				SetNativeControl(new EditText(Context) { Text = e.NewElement.Text, Hint = e.NewElement.Placeholder });
			}
			base.OnElementChanged(e);
		}
	}

	public static class Platform
	{
		static Dictionary<Type, Type> exported;

		/// <summary>The renderer of an element, once one is created for it.</summary>
		public static readonly BindableProperty RendererProperty = BindableProperty.CreateAttached("Renderer", typeof(IVisualElementRenderer), typeof(Platform), null);

		/// <summary>The renderer exported for the element's type or its nearest base type.</summary>
		public static IVisualElementRenderer CreateRenderer(VisualElement element)
		{
			if (exported == null)
			{
				exported = new Dictionary<Type, Type>();
				foreach (var assembly in System.AppDomain.CurrentDomain.GetAssemblies())
				{
					foreach (var export in assembly.GetCustomAttributes<ExportRendererAttribute>())
					{
						exported[export.Handler] = export.Target;
					}
				}
			}
			Type rendererType = null;
			for (var type = element.GetType(); type != null && rendererType == null; type = type.BaseType)
			{
				exported.TryGetValue(type, out rendererType);
			}
			// Without an exported renderer, only pages, entries, editors and frames get their own
			// renderer type, and every other element gets DefaultRenderer with no native control.
			// Xamarin.Forms has a renderer for each built-in view.
			rendererType = rendererType
				?? (element is Page ? typeof(PageRenderer)
				: element is Entry ? typeof(EntryRenderer)
				: element is Editor ? typeof(EditorRenderer)
				: element is Frame ? typeof(FrameRenderer)
				: typeof(DefaultRenderer));
			var renderer = (IVisualElementRenderer)Activator.CreateInstance(rendererType);
			renderer.SetElement(element);
			element.SetValue(RendererProperty, renderer);
			return renderer;
		}
	}
}
