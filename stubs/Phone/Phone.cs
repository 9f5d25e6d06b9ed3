// Stand-in for the phone: starts the app the way Android does (the manifest's Application class and
// its OnCreate, then the launcher activity), shows pages as Android's platform would (renderer,
// appearing and disappearing), and acts as a user: taps, typing, answers to alerts, swipes, back,
// the menu and the backdoor hooks automated tests call. Screen() gives the current screen as text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using AndroidApplication = Android.App.Application;

namespace Phone
{
	public class Phone
	{
		readonly List<object> dialogs = new List<object>();
		readonly List<string> errors = new List<string>();
		readonly HashSet<Page> rendered = new HashSet<Page>();
		int openedBefore;
		Page visiblePage;

		public AndroidApplication AndroidApplication { get; private set; }
		public FormsApplicationActivity Activity { get; private set; }
		public Application Application => Xamarin.Forms.Application.Current;

		/// <summary>Starts the app with its data in the given folder (a new one by default); launched runs
		/// once the app is up, before its first page shows (where tests call the backdoor hooks).</summary>
		public void Start(string dataDirectory = null, Action<Phone> launched = null)
		{
			// The phone's waits block the thread they are called on, a pool thread under a test runner; with
			// threads at hand the app's timers and continuations don't queue behind them while the pool grows.
			ThreadPool.GetMinThreads(out var workers, out var completions);
			ThreadPool.SetMinThreads(Math.Max(workers, 16), completions);
			lock (PlatformServices.OpenedUris) openedBefore = PlatformServices.OpenedUris.Count;
			Android.Content.Context.DataDirectory = dataDirectory ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "member-phone-" + Guid.NewGuid().ToString("N"));
			AddSongs(System.IO.Path.Combine(Android.Content.Context.DataDirectory, "music"));
			lock (Android.Media.MediaPlayer.Started)
			{
				Android.Media.MediaPlayer.Process++;
				Android.Media.MediaPlayer.Started.Clear();
				Android.Media.MediaPlayer.Playing.Clear();
			}
			MainThread.UnhandledException += e => { lock (errors) errors.Add(e.GetBaseException().Message); };
			var head = Assembly.Load("Member.OBDAVO.Android");
			var applicationType = head.ExportedTypes.Single(t => t.GetCustomAttribute<Android.App.ApplicationAttribute>() != null);
			var activityType = head.ExportedTypes.Single(t => t.GetCustomAttribute<Android.App.ActivityAttribute>()?.MainLauncher == true);
			Android.Content.Context.LauncherActivity = activityType.FullName;
			MainThread.Invoke(() =>
			{
				MessagingCenter.Subscribe<Page, AlertArguments>(this, "Xamarin.SendAlert", (page, args) => dialogs.Add(args));
				MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, "Xamarin.ShowActionSheet", (page, args) => dialogs.Add(args));
				AndroidApplication = (AndroidApplication)Activator.CreateInstance(applicationType, IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer);
				AndroidApplication.OnCreate();
				Activity = (FormsApplicationActivity)Activator.CreateInstance(activityType);
				Activity.PerformCreate(null);
				launched?.Invoke(this);
			});
			Settle();
		}

		/// <summary>The phone's music: WAV files in the data folder's music folder, three short silent songs
		/// unless there are some already.</summary>
		static void AddSongs(string folder)
		{
			if (!System.IO.Directory.Exists(folder))
			{
				System.IO.Directory.CreateDirectory(folder);
				foreach (var (title, seconds) in new[] { ("Morning Run", 180), ("Power Up", 150), ("Cool Down", 120) })
				{
					System.IO.File.WriteAllBytes(System.IO.Path.Combine(folder, title + ".wav"), SilentWav(seconds));
				}
			}
			Android.Provider.MediaStore.Audio.Media.Songs.Clear();
			Android.Provider.MediaStore.Audio.Media.Scan(folder);
		}

		/// <summary>A WAV header that plays one byte a second, then that many bytes of silence.</summary>
		public static byte[] SilentWav(int seconds)
		{
			var wav = new byte[44 + seconds];
			Encoding.ASCII.GetBytes("RIFF").CopyTo(wav, 0);
			BitConverter.GetBytes(wav.Length - 8).CopyTo(wav, 4);
			Encoding.ASCII.GetBytes("WAVEfmt ").CopyTo(wav, 8);
			new byte[] { 16, 0, 0, 0, 1, 0, 1, 0, 1, 0, 0, 0, 1, 0, 0, 0, 1, 0, 8, 0 }.CopyTo(wav, 16);
			Encoding.ASCII.GetBytes("data").CopyTo(wav, 36);
			BitConverter.GetBytes(seconds).CopyTo(wav, 40);
			return wav;
		}

		/// <summary>Waits until the app has nothing left to do, then shows what changed.</summary>
		public void Settle()
		{
			for (var i = 0; i < 20; i++)
			{
				WaitIdle();
				if (!MainThread.Invoke(ShowVisiblePage))
				{
					return;
				}
			}
		}

		static void WaitIdle()
		{
			var deadline = DateTime.UtcNow.AddSeconds(15);
			var quietSince = DateTime.UtcNow;
			while (DateTime.UtcNow < deadline && DateTime.UtcNow - quietSince < TimeSpan.FromMilliseconds(150))
			{
				if (!MainThread.WaitIdle(TimeSpan.FromSeconds(15), TimeSpan.FromMilliseconds(50)) || ModernHttpClient.NativeMessageHandler.InFlight > 0 || SQLite.Net.Async.SQLiteAsyncConnection.InFlight > 0 || MainThread.Animating)
				{
					quietSince = DateTime.UtcNow;
				}
				Thread.Sleep(10);
			}
		}

		/// <summary>The page the user sees: the top modal page, else the main page's current page.</summary>
		static Page Current(Page main)
		{
			return main == null ? null : Inner(main.Navigation.ModalStack.LastOrDefault() ?? main);
		}

		static Page Inner(Page page)
		{
			switch (page)
			{
				case FlyoutPage flyout: return flyout.IsPresented ? Inner(flyout.Flyout) : Inner(flyout.Detail);
				case NavigationPage navigation: return Inner(navigation.CurrentPage);
				case TabbedPage tabbed: return Inner(tabbed.CurrentPage);
				default: return page;
			}
		}

		bool ShowVisiblePage()
		{
			var page = Current(Application?.MainPage);
			if (page == visiblePage)
			{
				return false;
			}
			visiblePage?.SendDisappearing();
			visiblePage = page;
			if (page != null)
			{
				// The pages that hold it are shown too, so that their alerts and sheets open at once.
				for (Element shown = page; shown is Page holder; shown = shown.Parent)
				{
					holder.IsPlatformEnabled = true;
				}
				if (rendered.Add(page))
				{
					Platform.CreateRenderer(page);
				}
				page.SendAppearing();
			}
			return true;
		}

		/// <summary>Runs one typed command: tap, type, answer, swipe, back, menu, home, wait or backdoor.</summary>
		public void Command(string line)
		{
			var args = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Cast<Match>().Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ToList();
			var rest = line.Trim().Substring(args[0].Length).Trim().Trim('"');
			switch (args[0])
			{
				case "tap": Tap(rest); break;
				case "type": Type(args[1], string.Join(" ", args.Skip(2))); break;
				case "answer": Answer(rest); break;
				case "swipe": Swipe(rest); break;
				case "back": Back(); break;
				case "menu": Menu(); break;
				case "home": Home(); break;
				case "wait": Wait(double.Parse(args[1], System.Globalization.CultureInfo.InvariantCulture)); break;
				case "backdoor": Backdoor(args[1], string.Join(" ", args.Skip(2))); break;
				default: throw new ArgumentException("Unknown command: " + args[0]);
			}
		}

		void Act(Action action)
		{
			MainThread.Invoke(action);
			Settle();
		}

		public void Tap(string text)
		{
			Act(() =>
			{
				var page = VisiblePageOrThrow();
				var toolbarItem = page.ToolbarItems.FirstOrDefault(item => item.Text == text);
				if (toolbarItem != null)
				{
					((IMenuItemController)toolbarItem).Activate();
					return;
				}
				var elements = Overlays().SelectMany(Elements).Concat(Elements(page)).ToList();
				var found = elements.FirstOrDefault(e => TextOf(e) == text) ?? elements.FirstOrDefault(e => e.StyleId == text) ?? elements.FirstOrDefault(e => e is Button && e.ClassId == text)
					?? throw new InvalidOperationException("Nothing to tap: " + text);
				if (found is Button button)
				{
					if (!button.IsEnabled) throw new InvalidOperationException("Disabled: " + text);
					// SendClicked raises Clicked and the button's command at once. A touch on a
					// device also raises Pressed and Released around the click; those are not
					// raised here.
					button.SendClicked();
					return;
				}
				// A switch's label toggles it, as a tap on the switch beside it does.
				if (found is Label && found.Parent is Layout<View> row && row.Children.OfType<Switch>().FirstOrDefault() is Switch toggle)
				{
					// On a device, a tap on a plain label does nothing by itself. Here a label
					// that shares a layout with a switch flips the first switch in that layout,
					// whether or not the app handles such taps.
					toggle.IsToggled = !toggle.IsToggled;
					return;
				}
				for (Element element = found; element != null && !(element is Page); element = element.Parent)
				{
					if (element is App.Platform.Forms.GestureView gesture)
					{
						gesture.TriggerTapped();
						return;
					}
					var tap = (element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
					if (tap != null)
					{
						tap.SendTapped((View)element);
						return;
					}
					if (element is Cell cell)
					{
						TapCell(cell);
						return;
					}
				}
				throw new InvalidOperationException("Not tappable: " + text);
			});
		}

		static void TapCell(Cell cell)
		{
			if (cell.Parent is ListView list)
			{
				var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
				if (list.IsGroupingEnabled)
				{
					for (var g = 0; g < items.Count; g++)
					{
						var index = items.GetGroup(g).IndexOf(cell);
						if (index >= 0)
						{
							list.NotifyRowTapped(g, index, cell);
							return;
						}
					}
				}
				list.NotifyRowTapped(items.IndexOf(cell), cell);
				return;
			}
			typeof(Cell).GetMethod("OnTapped", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(cell, null);
		}

		/// <summary>Types into the entry, editor or picker (a time as HH:mm, a date as yyyy-MM-dd) labelled by the
		/// field in its row (a hidden picker there opens as its dialog), else the one whose placeholder, style id
		/// or current text is the field, else the first one after the label.</summary>
		public void Type(string field, string text)
		{
			Act(() =>
			{
				var elements = Elements(VisiblePageOrThrow()).ToList();
				Func<Element, bool> isInput = e => e is InputView || e is TimePicker || e is DatePicker;
				var inputs = elements.Where(isInput).Cast<View>().ToList();
				var input = inputs.FirstOrDefault(e => e.Parent is Layout<View> row && row.Children.OfType<Label>().Any(l => l.Text?.Trim() == field))
					?? inputs.FirstOrDefault(e => e.StyleId == field || (e as InputView)?.Text == field || (e is InputView i && Placeholder(i) == field))
					?? (elements.OfType<Label>().FirstOrDefault(l => l.Text?.Trim() == field)?.Parent as Layout<View>)?.Children.FirstOrDefault(isInput)
					?? (View)elements.SkipWhile(e => (e as Label)?.Text?.Trim() != field).FirstOrDefault(isInput)
					?? throw new InvalidOperationException("No field: " + field);
				switch (input)
				{
					case TimePicker time: time.Time = TimeSpan.Parse(text, System.Globalization.CultureInfo.InvariantCulture); break;
					case DatePicker date:
						// The date dialog opens, takes the date and closes.
						var focused = (BindablePropertyKey)typeof(VisualElement).GetField("IsFocusedPropertyKey", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
						((IVisualElementController)date).SetValueFromRenderer(focused, true);
						date.Date = DateTime.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
						((IVisualElementController)date).SetValueFromRenderer(focused, false);
						break;
					// Setting Text at once raises a single TextChanged with the whole string.
					// Typing on a device changes the text one character at a time, raising one
					// change per keystroke.
					default: ((InputView)input).Text = text; break;
				}
			});
		}

		static string Placeholder(InputView input) => (input as Entry)?.Placeholder ?? (input as Editor)?.Placeholder ?? (input as SearchBar)?.Placeholder;

		/// <summary>Presses a button of the open alert or action sheet.</summary>
		public void Answer(string button)
		{
			Act(() =>
			{
				var dialog = dialogs.LastOrDefault() ?? throw new InvalidOperationException("No alert is open");
				dialogs.Remove(dialog);
				if (dialog is AlertArguments alert)
				{
					if (button != alert.Accept && button != alert.Cancel) throw new InvalidOperationException("No button " + button);
					alert.SetResult(button == alert.Accept);
				}
				else
				{
					var sheet = (ActionSheetArguments)dialog;
					if (button != sheet.Cancel && button != sheet.Destruction && !sheet.Buttons.Contains(button)) throw new InvalidOperationException("No button " + button);
					sheet.SetResult(button);
				}
			});
		}

		/// <summary>Swipes left on the view showing the text (its swipe gesture, a swipeable row or a carousel).</summary>
		public void Swipe(string text)
		{
			Act(() =>
			{
				var found = Elements(VisiblePageOrThrow()).FirstOrDefault(e => TextOf(e) == text) ?? throw new InvalidOperationException("Nothing to swipe: " + text);
				for (Element element = found; element != null; element = element.Parent)
				{
					if (element is App.Platform.Forms.GestureView gesture)
					{
						gesture.TriggerSwiped();
						return;
					}
					// Only leftward swipes are ever sent, where a user could swipe any way. A
					// recognizer that listens only for right, up or down is never found, and the
					// search goes on to the parents.
					var swipe = (element as View)?.GestureRecognizers.OfType<SwipeGestureRecognizer>().FirstOrDefault(s => s.Direction.HasFlag(SwipeDirection.Left));
					if (swipe != null)
					{
						swipe.SendSwiped((View)element, SwipeDirection.Left);
						return;
					}
				}
				throw new InvalidOperationException("Not swipeable: " + text);
			});
		}

		public void Back()
		{
			Act(() =>
			{
				var main = Application.MainPage;
				var page = VisiblePageOrThrow();
				var overlay = Overlays().FirstOrDefault();
				// On Android under Xamarin.Forms, the back key first offers the press to the
				// pages' OnBackButtonPressed and pops only when that returns false, and the
				// activity finishes when nothing handles it. Here the top overlay, modal or pushed
				// page is popped directly without asking those pages. Only a page at the bottom of
				// every stack gets SendBackButtonPressed, and its answer is ignored, so the app
				// never closes.
				if (overlay != null)
				{
					overlay.Hide();
				}
				else if (main.Navigation.ModalStack.Count > 0)
				{
					main.Navigation.PopModalAsync();
				}
				else if (page.Navigation.NavigationStack.Count > 1)
				{
					page.Navigation.PopAsync();
				}
				else
				{
					main.SendBackButtonPressed();
				}
			});
		}

		public void Menu()
		{
			Act(() =>
			{
				var flyout = Application.MainPage as FlyoutPage ?? throw new InvalidOperationException("No menu");
				flyout.IsPresented = !flyout.IsPresented;
			});
		}

		/// <summary>Leaves the app with the home button: its activity is paused, then stopped.</summary>
		public void Home()
		{
			Act(() =>
			{
				// None of the commands here resumes or restarts the activity afterwards, so after
				// home the app stays paused and stopped for the rest of the run.
				Activity.PerformPause();
				Activity.PerformStop();
			});
		}

		public void Wait(double seconds)
		{
			Thread.Sleep(TimeSpan.FromSeconds(seconds));
			Settle();
		}

		/// <summary>Calls the app's hook exported under the name, as automated tests on a device do.</summary>
		public void Backdoor(string name, string argument)
		{
			Act(() => CallBackdoor(name, argument));
		}

		/// <summary>The hook call alone, on the main thread, without waiting for the app.</summary>
		public void CallBackdoor(string name, string argument)
		{
			var hook = AndroidApplication.GetType().GetMethods().FirstOrDefault(m => m.GetCustomAttribute<Java.Interop.ExportAttribute>()?.Name == name)
				?? throw new InvalidOperationException("No backdoor " + name);
			hook.Invoke(AndroidApplication, new object[] { argument });
		}

		/// <summary>The overlays shown over the page (submenus), topmost first.</summary>
		IEnumerable<App.Platform.Forms.Overlay> Overlays() => Activity.Content.Children.OfType<IVisualElementRenderer>().Select(r => r.Element).OfType<App.Platform.Forms.Overlay>().Reverse().ToList();

		/// <summary>The page the user sees.</summary>
		public Page CurrentPage => MainThread.Invoke(() => Current(Application?.MainPage));

		Page VisiblePageOrThrow() => Current(Application?.MainPage) ?? throw new InvalidOperationException("No page is shown");

		/// <summary>Every visible element of the page, top to bottom.</summary>
		public static IEnumerable<Element> Elements(Element root)
		{
			if (root is VisualElement visual && !visual.IsVisible)
			{
				yield break;
			}
			yield return root;
			foreach (var child in Children(root))
			{
				foreach (var element in Elements(child))
				{
					yield return element;
				}
			}
		}

		static IEnumerable<Element> Children(Element element)
		{
			switch (element)
			{
				case ListView list:
					if (list.Header is Element header) yield return header;
					var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
					if (list.IsGroupingEnabled)
					{
						for (var g = 0; g < items.Count; g++)
						{
							var group = items.GetGroup(g);
							if (group.HeaderContent != null) yield return group.HeaderContent;
							foreach (var cell in group) yield return cell;
						}
					}
					else
					{
						foreach (var cell in items) yield return cell;
					}
					if (list.Footer is Element footer) yield return footer;
					break;
				case TableView table:
					foreach (var section in table.Root)
					{
						foreach (var cell in section)
						{
							yield return cell;
						}
					}
					break;
				case ViewCell viewCell:
					if (viewCell.View != null) yield return viewCell.View;
					break;
				case Page page when !(page is ContentPage):
					break;
				case App.Platform.Forms.Pages.ContentPage page:
					yield return page.ToolbarStackLayout;
					foreach (var child in ((IElementController)element).LogicalChildren)
					{
						yield return child;
					}
					break;
				default:
					foreach (var child in ((IElementController)element).LogicalChildren)
					{
						yield return child;
					}
					break;
			}
		}

		static string TextOf(Element element)
		{
			switch (element)
			{
				case Label label: return label.Text ?? label.FormattedText?.ToString();
				case Button button: return button.Text;
				case TextCell cell: return cell.Text;
				case EntryCell cell: return cell.Label;
				case SwitchCell cell: return cell.Text;
				case SearchBar bar: return bar.Placeholder;
				case Image image: return (image.Source as FileImageSource)?.File ?? (image.Source as UriImageSource)?.Uri.ToString();
				default: return null;
			}
		}

		/// <summary>The screen as text: the page, its toolbar, each visible view, and any open alert.</summary>
		public string Screen()
		{
			return MainThread.Invoke(() =>
			{
				var text = new StringBuilder();
				var page = Current(Application?.MainPage);
				if (page == null)
				{
					return "(no page)";
				}
				text.AppendLine($"== {page.GetType().FullName} \"{page.Title}\"");
				foreach (var item in page.ToolbarItems)
				{
					text.AppendLine($"[toolbar] {item.Text}");
				}
				try
				{
					foreach (var element in Elements(page).Skip(1))
					{
						var line = Describe(element);
						if (line != null)
						{
							text.AppendLine(line);
						}
					}
				}
				catch (Exception e)
				{
					lock (errors) errors.Add(e.GetBaseException().Message);
				}
				foreach (var overlay in Overlays())
				{
					text.AppendLine("-- Overlay");
					foreach (var line in Elements(overlay).Skip(1).Select(Describe).Where(line => line != null))
					{
						text.AppendLine(line);
					}
				}
				foreach (var dialog in dialogs)
				{
					if (dialog is AlertArguments alert)
					{
						text.AppendLine($"! Alert \"{alert.Title}\": {alert.Message} [{string.Join("] [", new[] { alert.Accept, alert.Cancel }.Where(b => b != null))}]");
					}
					else if (dialog is ActionSheetArguments sheet)
					{
						text.AppendLine($"! Sheet \"{sheet.Title}\" [{string.Join("] [", new[] { sheet.Cancel, sheet.Destruction }.Concat(sheet.Buttons).Where(b => b != null))}]");
					}
				}
				lock (Android.Media.MediaPlayer.Started)
				{
					foreach (var player in Android.Media.MediaPlayer.Playing)
					{
						text.AppendLine("! Playing " + System.IO.Path.GetFileName(player.Path));
					}
				}
				lock (PlatformServices.OpenedUris)
				{
					foreach (var uri in PlatformServices.OpenedUris.Skip(openedBefore))
					{
						text.AppendLine("! Opened " + uri);
					}
				}
				lock (errors)
				{
					foreach (var error in errors)
					{
						text.AppendLine("! Error: " + error);
					}
					errors.Clear();
				}
				return text.ToString().TrimEnd();
			});
		}

		static string Describe(Element element)
		{
			switch (element)
			{
				case App.Platform.Forms.Pages.ContentPage.ToolbarLayout toolbar: return toolbar.Children.Count > 0 ? "Toolbar:" : null;
				case Button button:
					var id = string.IsNullOrEmpty(button.StyleId) ? button.ClassId : button.StyleId;
					return $"Button [{button.Text}]" + (string.IsNullOrEmpty(button.Text) && !string.IsNullOrEmpty(id) ? " #" + id : "") + (button.IsEnabled ? "" : " (disabled)");
				case Label label: return string.IsNullOrEmpty(TextOf(label)) ? null : "Label: " + TextOf(label);
				case Entry entry: return (string.IsNullOrEmpty(entry.Placeholder) && entry.StyleId != null ? "Entry #" + entry.StyleId + ": " : $"Entry <{entry.Placeholder}>: ") + (entry.IsPassword && !string.IsNullOrEmpty(entry.Text) ? new string('*', entry.Text.Length) : entry.Text);
				case Editor editor: return $"Editor <{editor.Placeholder}>: {editor.Text}";
				case SearchBar bar: return $"Search <{bar.Placeholder}>: {bar.Text}";
				case Switch toggle: return "Switch: " + (toggle.IsToggled ? "on" : "off");
				case Image image: return image.Source is FileImageSource file && !string.IsNullOrEmpty(file.File) ? "Image: " + file.File : image.Source is UriImageSource uri ? "Image: " + uri.Uri : null;
				case WebView web: return "Web: " + ((web.Source as UrlWebViewSource)?.Url ?? StripTags((web.Source as HtmlWebViewSource)?.Html))
					+ string.Concat(Regex.Matches((web.Source as HtmlWebViewSource)?.Html ?? "", "<(iframe|a)\\s[^>]*(?:src|href)=\"([^\"]*)\"").Cast<Match>().Select(m => (m.Groups[1].Value == "a" ? " [link " : " [frame ") + m.Groups[2].Value + "]"));
				case DatePicker date: return "Date: " + date.Date.ToString("yyyy-MM-dd");
				case TimePicker time: return "Time: " + time.Time;
				case Picker picker: return $"Picker <{picker.Title}>: {picker.SelectedItem}";
				case TextCell cell: return $"Row: {cell.Text}" + (string.IsNullOrEmpty(cell.Detail) ? "" : " | " + cell.Detail);
				case EntryCell cell: return $"Row: {cell.Label} <{cell.Placeholder}>: {cell.Text}";
				case SwitchCell cell: return $"Row: {cell.Text}: " + (cell.On ? "on" : "off");
				case Cell cell: return "Row:" + (string.IsNullOrEmpty(cell.StyleId) ? "" : " #" + cell.StyleId);
				default: return null;
			}
		}

		static string StripTags(string html) => html == null ? null : Regex.Replace(Regex.Replace(Regex.Replace(html, "<style.*?</style>", " ", RegexOptions.Singleline), "<[^>]*>", " "), "\\s+", " ").Trim();
	}
}
