/*
 * Binds a nullable TimeSpan as a two-way form value, where the Infinite parameter marks the time
 * span as switched off. The EnableTimeSpanField switch moves between Infinite and the last finite
 * value, falling back to 100 seconds. Each switch change goes through RaiseValueChanged, which
 * stores the value and notifies the parent. The first render seeds the remembered value, and a
 * separate handler shows or hides the picker by CSS class.
 */
using Humanizer.Localisation;
using Microsoft.AspNetCore.Components;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace ManagementServer.Web.Razor.Components
{
    public partial class TimeSpanFormItem
    {
        /// <summary>
        /// Used when the switch is turned on and no finite value has been remembered, for example
        /// when the initial value was Infinite.
        /// </summary>
        private readonly TimeSpan defaultTimeout = TimeSpan.FromSeconds(100);
        private TimeSpan previousTimeSpan;

        private string timeSpanPickerClass = "show";

        private bool EnableTimeSpanField
        {
            get
            {
                // A null Value also counts as enabled, since the lifted comparison with Infinite
                // yields true.
                return Value != Infinite;
            }
            set
            {
                if (value == true)
                {
                    if (previousTimeSpan != Infinite)
                    {
                        Value = previousTimeSpan;
                    }
                    else
                    {
                        // Storing the default as the remembered value too means later toggles
                        // restore 100 seconds.
                        Value = defaultTimeout;
                        previousTimeSpan = defaultTimeout;
                    }
                }
                else
                {
                    // Remembers the current value before replacing it with Infinite, so turning
                    // the switch back on restores it.
                    previousTimeSpan = Value.Value;
                    Value = Infinite;
                }
                // The setter cannot await, so the parent callback is started without waiting for it.
                _ = RaiseValueChanged(Value);
            }
        }

        /// <summary>
        /// Each instance gets its own GUID-based default id, so several items on one page do not
        /// collide.
        /// </summary>
        [Parameter]
        public string Id { get; set; } = "id-" + Guid.NewGuid().ToString();

        [Parameter]
        public string Field { get; set; }

        [Parameter]
        public Expression<Func<TimeSpan?>> For { get; set; }

        [Parameter]
        public bool Enabled { get; set; } = true;

        [Parameter]
        public bool DisplaySwitch { get; set; }

        [Parameter]
        public string SwitchId { get; set; }

        [Parameter]
        public TimeSpan? Value { get; set; }

        [Parameter]
        public EventCallback<TimeSpan?> ValueChanged { get; set; }

        [Parameter]
        public Expression<Func<TimeSpan?>> ValueExpression { get; set; }

        [Parameter]
        public int MinimumDays { get; set; }

        [Parameter]
        public int MaximumDays { get; set; }

        [Parameter]
        public int MinimumHours { get; set; }

        [Parameter]
        public int MaximumHours { get; set; }

        [Parameter]
        public int MinimumMinutes { get; set; }

        [Parameter]
        public int MaximumMinutes { get; set; }

        [Parameter]
        public int MinimumSeconds { get; set; }

        [Parameter]
        public int MaximumSeconds { get; set; }

        [Parameter]
        public bool DisplayDays { get; set; } = true;

        [Parameter]
        public bool DisplaySeconds { get; set; } = true;

        /// <summary>
        /// Defaults to TimeSpan.Zero when the parent leaves it unset.
        /// </summary>
        [Parameter]
        public TimeSpan Infinite { get; set; }

        [Parameter]
        public TimeUnit MinimumUnit { get; set; } = TimeUnit.Minute;

        [Parameter]
        public TimeUnit MaximumUnit { get; set; } = TimeUnit.Hour;

        [Parameter]
        public int Precision { get; set; } = 3;

        [Parameter]
        public bool DisplayEmptyStringWhenZero { get; set; } = true;


        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // When Value starts null, previousTimeSpan keeps its default of TimeSpan.Zero.
                if (Value.HasValue)
                {
                    previousTimeSpan = Value.Value;
                }
            }

            await base.OnAfterRenderAsync(firstRender);
        }

        private void OnEnableTimeSpanFieldChanged(object value)
        {
            timeSpanPickerClass = Convert.ToBoolean(value) ? "show" : "hidden";
            // Requests a re-render so the changed CSS class reaches the markup.
            StateHasChanged();
        }

        private async Task RaiseValueChanged(TimeSpan? v)
        {
            // Stores the value locally first, so the component keeps it even when no parent
            // handles ValueChanged.
            Value = v;
            if (ValueChanged.HasDelegate)
            {
                await ValueChanged.InvokeAsync(Value);
            }
        }
    }
}
