/*
 * Content page base class that runs SetupUI from its constructor, which is before any subclass
 * constructor body runs. SetIntent stores the intent, calls OnPageLoading, starts LoadPageAsync
 * and then calls OnPageLoaded or OnPageFailed on the main thread.
 */
using App.Platform.Forms;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace App.Platform.Forms.Pages
{
	public abstract class AsyncPage<TIntent> : ContentPage, IAsyncPage<TIntent>
	{
		public AsyncPage() : base()
		{
			SetupUI();
		}	

		protected abstract void SetupUI();

		protected TIntent Intent { get; set; }

		public void SetIntent(TIntent intent)
		{
			this.Intent = intent;
			OnPageLoading();
			LoadPageAsync().ContinueWith((result) =>
			{
				Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
				{
					if(result.Status == TaskStatus.RanToCompletion)
					{
						if(!result.IsFaulted)
						{
							OnPageLoaded();
						}
						else
						{
							OnPageFailed();
						}
					}
					// A canceled load matches neither check, so neither hook runs.
					if(result.Status == TaskStatus.Faulted)
					{
						OnPageFailed();
					}
				});
			});
		}

		protected abstract Task LoadPageAsync();

		protected virtual void OnPageLoading()
		{
		}

		protected virtual void OnPageFailed()
		{
		}

		protected virtual void OnPageLoaded()
		{
		}
	}
}
