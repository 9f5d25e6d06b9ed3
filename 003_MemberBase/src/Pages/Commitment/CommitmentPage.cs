/*
 * Shows a confirmation text above accept and decline buttons. For terms-and-conditions
 * confirmations, it steps through localized text pages, one per accept. SetupControls creates the
 * label. SetupLayout wraps the label in a scroll view above the two buttons. UpdateView fills in
 * the first text, and AcceptEula advances currentPage until the pages run out. It then hands the
 * accept to the base class.
 */
using System;
using App.Platform.Forms.Pages;
using App.Platform.Forms.Controls;
using Xamarin.Forms;
using App.Platform.Ioc.SimpleAdvancedInjector;
using App.Platform.Utils;
using Member.Base.Api.Models.Serialize.Confirmation;
using Newtonsoft.Json;

namespace Member.Base.Pages.Commitment
{
    [Provides(typeof(CommitmentPage))]
    public class CommitmentPage : BaseCommitmentPage
    {
        /// <summary>
        /// Index into Localization.CommitmentPage.Pages of the text now shown. It starts at 0 to
        /// match the first page UpdateView shows, and AcceptEula increments it before reading.
        /// </summary>
        protected int currentPage = 0;

        public Label TextLabel { get; set; }

        protected override void SetupControls()
        {
            base.SetupControls();
            this.TextLabel = new Label();
        }

        /// <summary>
        /// SwapButtons is read only while SetupLayout builds the content. An override returning
        /// true puts Decline before Accept, and the order then stays fixed for the page's lifetime.
        /// </summary>
        protected virtual bool SwapButtons()
        {
            return false;
        }

        protected override void SetupLayout()
        {
            this.Content = new StackLayout
            {
                Children =
                {
                    this.LogoImage,
                    new StackLayout
                    {
                        ClassId = "Text",
                        Children = 
                        {
                            new ScrollView
                            {
                                StyleId = "TextScrollView",
                                Content = this.TextLabel
                            }
                        }
                    },

                    new StackLayout
                    {
                        ClassId = "Buttons",

                        Children = 
                        {
                            SwapButtons() ? this.DeclineButton : this.AcceptButton,
                            SwapButtons() ? this.AcceptButton : this.DeclineButton
                        }
                    }
                }
            };
        }

        public override void UpdateView()
        {
            base.UpdateView();
            // This branch tests ActualConfirmationType and shows the first localized page. If
            // Pages is null or empty, the label keeps whatever text it had. Other confirmations
            // show their own Text.
            if (this.Confirmation.ActualConfirmationType == Api.Models.Serialize.Confirmation.Index.ActualConfirmationTypeEnum.TermsAndConditions)
            {
                if (this.Localization.CommitmentPage.Pages != null && this.Localization.CommitmentPage.Pages.Count > 0)
                {
                    this.TextLabel.Text = this.Localization.CommitmentPage.Pages[0].Text;
                }
            }
            else
            {
                this.TextLabel.Text = this.Confirmation.Text;
            }
        }

        protected override void AcceptEula()
        {
            // AcceptEula branches on Type. With three localized pages, the first accept makes
            // currentPage 1 and shows Pages[1], and the second shows Pages[2]. The third makes it
            // 3, which is not below the count of 3, so base.AcceptEula runs. Null Pages goes
            // straight to the base.
            this.currentPage++;
            if (this.Confirmation.Type == Api.Models.Serialize.Confirmation.Index.TypeEnum.TermsAndConditions)
            {
                if (this.Localization.CommitmentPage.Pages != null && this.currentPage < this.Localization.CommitmentPage.Pages.Count)
                {
                    this.TextLabel.Text = this.Localization.CommitmentPage.Pages[this.currentPage].Text;
                } 
                else
                {
                    base.AcceptEula();
                }
            }
            else
            {
                base.AcceptEula();
            }
        }
    }
}
