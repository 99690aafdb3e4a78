/*
 * Popup editor for a minutes-and-seconds duration, where edits go into a TimeSpanViewModel copy
 * and reach the parent only when SetTime runs. OnInitializedAsync creates the model before Reset
 * copies the parameters into it, since Reset needs the model to exist. SetTime closes the popup,
 * writes the model back to Minutes and Seconds, and raises each change callback plus ValueChanged.
 * OnCancel restores the model from the parameters.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Humanizer;
using Humanizer.Localisation;
using ManagementServer.Web.Razor.Models;
using Microsoft.AspNetCore.Components;
using Telerik.Blazor.Components.Popup;

namespace ManagementServer.Web.Razor.Components
{
    public partial class NumericTimeSpanPicker : ComponentBase
    {
        /// <summary>
        /// A fresh GUID per instance gives each picker's toggle element its own data id.
        /// </summary>
        private protected string ToggleElementDataId { get; set; } = Guid.NewGuid().ToString();

        /// <summary>
        /// Capping at minutes keeps large values in minutes, e.g. 90 minutes shows as 90 minutes,
        /// not 1 hour 30 minutes.
        /// </summary>
        private string HumanReadableTimeSpan => new TimeSpan(0, Minutes, Seconds).Humanize(3, maxUnit: TimeUnit.Minute, minUnit: TimeUnit.Second);

        private TimeSpanViewModel Model { get; set; }

        protected override async Task OnInitializedAsync()
        {
            Model = new TimeSpanViewModel();
            Reset();

            await base.OnInitializedAsync();
        }

        private TelerikPopup PopupRef { get; set; }

        private protected void OnPopupOpen()
        {
            // The null check makes opening do nothing until the popup reference has been captured.
            PopupRef?.Popup_OpenAsync();
            StateHasChanged();
        }

        private protected void OnPopupClose()
        {
            StateHasChanged();
        }

        private void SetTime()
        {
            PopupRef.Popup_Close();
            
            Minutes = Model.Minutes;
            MinutesChanged.InvokeAsync(Minutes);

            Seconds = Model.Seconds;
            SecondsChanged.InvokeAsync(Seconds);

            // The combined duration is sent as well, e.g. 1 minute and 45 seconds become 00:01:45.
            ValueChanged.InvokeAsync(new TimeSpan(0, Minutes, Seconds));
        }

        private void OnCancel()
        {
            // Copying the current parameters back into the model discards unsaved popup edits.
            Reset();
            PopupRef.Popup_Close();
        }

        private void Reset()
        {
            Model.Minutes = Minutes;
            Model.Seconds = Seconds;
        }
        
        [Parameter]
        public string Id { get; set; }
         
        [Parameter] 
        public int Minutes { get; set; }

        [Parameter] 
        public EventCallback<int> MinutesChanged { get; set; }

        [Parameter]
        public int Seconds { get; set; }
        
        [Parameter]
        public EventCallback<int> SecondsChanged { get; set; }

        [Parameter]
        public EventCallback<TimeSpan> ValueChanged { get; set; }

        [Parameter]
        public int MinimumMinutes { get; set; }

        [Parameter]
        public int MaximumMinutes { get; set; }

        [Parameter]
        public int MinimumSeconds { get; set; }

        [Parameter]
        public int MaximumSeconds { get; set; }

        [Parameter]
        public bool Enabled { get; set; }
    }
}
