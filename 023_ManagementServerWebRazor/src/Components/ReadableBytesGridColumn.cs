/*
 * Renders a Telerik grid column that shows a long or decimal field as a readable byte size and
 * offers a two-condition range filter. The cell template reads the row's value by reflection on
 * Field, then formats it with ToReadableBytes and SizeType, or shows the IfLessThanZero text for
 * negative values. The filter menu template first stores the Telerik filter context.
 * ExtendFilterDescriptor then makes sure index 0 of the outer composite holds an inner composite
 * with two conditions. The From/To properties and the dropdown callbacks read and write those
 * conditions, while the chosen operators are kept in component properties and copied back into the
 * descriptor on every menu render.
 */
using ManagementServer.Common;
using ManagementServer.Web.Common.Extensions;
using ManagementServer.Web.Razor.Helpers;
using ManagementServer.Web.Razor.Models.DataSource.Filter;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using Telerik.DataSource;

namespace ManagementServer.Web.Razor.Components
{
    /// <summary>
    /// T is the field's numeric type: cell values are cast to it and both filter text boxes edit
    /// it, but only long and decimal produce cell text.
    /// </summary>
    public class ReadableBytesGridColumn<T> : GridColumn
    {
        /// <summary>
        /// Shown instead of a negative long or decimal value; when null or empty, negative values
        /// are formatted like any other.
        /// </summary>
        [Parameter]
        public string IfLessThanZero { get; set; }
        /// <summary>
        /// Passed to ToReadableBytes for cell text; its enum name is also the unit label beside
        /// both filter inputs.
        /// </summary>
        [Parameter]
        public FileSizeType SizeType { get; set; }
        /// <summary>
        /// Assigned at the start of each filter menu render; every filter property below reads
        /// through it, so they only work inside that template after the assignment.
        /// </summary>
        private FilterMenuTemplateContext FilterMenuTemplateContext
        {
            get; set;
        }
        private CompositeFilterDescriptor FilterDescriptor => FilterMenuTemplateContext.FilterDescriptor;
        /// <summary>
        /// Operator for the first condition; it survives renders and is written into the rebuilt
        /// descriptor by ExtendFilterDescriptor.
        /// </summary>
        private FilterOperator FromFilterOperator { get; set; }
        private string FileSizeDescription { get; set; }

        private FilterOperator ToFilterOperator { get; set; }
        /// <summary>
        /// Inner composite at index 0 of the outer filter; the as cast yields null when that entry
        /// is not a composite, so it is read only after ExtendFilterDescriptor has ensured one.
        /// </summary>
        private CompositeFilterDescriptor Descriptor => FilterDescriptor.FilterDescriptors[0] as CompositeFilterDescriptor;

        /// <summary>
        /// Value of the first condition (the lower bound by default), cast to T on read and bound
        /// to the first numeric text box.
        /// </summary>
        private T FromDescriptor
        {
            get => (T)((FilterDescriptor.FilterDescriptors[0] as CompositeFilterDescriptor).FilterDescriptors[0] as FilterDescriptor).Value;
            set => ((FilterDescriptor.FilterDescriptors[0] as CompositeFilterDescriptor).FilterDescriptors[0] as FilterDescriptor).Value = value;
        }

        /// <summary>
        /// Value of the second condition (the upper bound by default), bound to the second numeric
        /// text box.
        /// </summary>
        private T ToDescriptor
        {
            get => (T)((FilterDescriptor.FilterDescriptors[0] as CompositeFilterDescriptor).FilterDescriptors[1] as FilterDescriptor).Value;
            set => ((FilterDescriptor.FilterDescriptors[0] as CompositeFilterDescriptor).FilterDescriptors[1] as FilterDescriptor).Value = value;
        }

        /// <summary>
        /// Options for the dropdown that joins the two conditions.
        /// </summary>
        private List<FilterLogicalOperatorDescriptor> FilterLogicalOperators { get; set; } = FilterLogicOperators.GetFilterLogicalOperators();
        /// <summary>
        /// GetFilterOperators builds a new list for each column instance.
        /// </summary>
        private List<FilterOperatorDescriptor> FilterOperators { get; set; } = GetFilterOperators();

        /// <summary>
        /// Does not call the base method, so the column itself emits no markup; its output comes
        /// from Template and FilterMenuTemplate.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
        }

        public ReadableBytesGridColumn()
        {
            // Cell template: the row item arrives as context, and its Field property is read by
            // reflection.
            Template = context =>
            builder =>
            {
                var contextType = context.GetType();
                // Field must name a public property of the row type; otherwise GetProperty returns
                // null and the next lines throw.
                var itemField = contextType.GetProperty(Field);
                var itemType = itemField.PropertyType;
                var valueObject = (T)itemField.GetValue(context);

                // Example: a long of -5 with IfLessThanZero "N/A" renders "N/A"; with
                // IfLessThanZero empty it falls through and -5 is formatted normally.
                if (valueObject is long && (valueObject as long?) < 0 ||
                    valueObject is decimal && (valueObject as decimal?) < 0)
                {
                    if (!string.IsNullOrEmpty(IfLessThanZero))
                    {
                        builder.AddContent(0, IfLessThanZero);
                        return;
                    }
                }

                // Any T other than long or decimal matches neither branch and leaves the cell
                // empty.
                if (valueObject is long)
                {
                    builder.AddContent(0, (valueObject as long?).ToReadableBytes(SizeType));
                    return;
                }

                if (valueObject is decimal)
                {
                    builder.AddContent(0, (valueObject as decimal?).ToReadableBytes(SizeType));
                    return;
                }
            };

            // Computed at construction; the filter menu recomputes it at render time, when the
            // SizeType parameter has been assigned.
            FileSizeDescription = Enum.GetName(typeof(FileSizeType), SizeType);

            // Filter menu: first-condition operator and value, the logical operator, then
            // second-condition operator and value, all inside one div.
            FilterMenuTemplate = (context) => builder => {

                builder.OpenElement(0, "div");

                FilterMenuTemplateContext = context;
                FileSizeDescription = Enum.GetName(typeof(FileSizeType), SizeType);

                // Must run before any control below, because they index into the inner composite
                // it guarantees.
                ExtendFilterDescriptor();

                // Shared by all three dropdowns so their popups size to their content.
                RenderFragment popupSettings = popupBuilder =>
                {
                    popupBuilder.OpenComponent<DropDownListPopupSettings>(0);
                    popupBuilder.AddAttribute(1, "Height", "Auto");
                    popupBuilder.CloseComponent();
                };

                builder.OpenComponent<TelerikDropDownList<FilterOperatorDescriptor, FilterOperator>>(1);
                builder.AddAttribute(2, "Data", FilterOperators);
                builder.AddAttribute(3, "TextField", "Text");
                builder.AddAttribute(4, "ValueField", "Operator");
                builder.AddAttribute(5, "Width", "260px");
                builder.AddAttribute(6, "Value", FromFilterOperator);
                // Updates both the property and the live descriptor, so the choice applies now and
                // survives the rebuild on the next render.
                builder.AddAttribute(7, "ValueChanged", EventCallback.Factory.Create<FilterOperator>(this, value =>
                {
                    FromFilterOperator = value;
                    (Descriptor.FilterDescriptors[0] as FilterDescriptor).Operator = value;
                }));
                builder.AddAttribute(8, "ValueExpression", (Expression<Func<FilterOperator>>)(() => FromFilterOperator));
                builder.AddAttribute(9, "ChildContent", popupSettings);
                builder.CloseComponent();

                // Attaches to the wrapper div by the fixed id set just below.
                builder.OpenComponent<TelerikTooltip>(10);
                builder.AddAttribute(11, "TargetSelector", "#fromNumberDiv");
                builder.CloseComponent();

                builder.OpenElement(12, "div");
                builder.AddAttribute(13, "id", "fromNumberDiv");
                builder.AddAttribute(14, "style", "display: inline-flex;");
                builder.OpenComponent<TelerikNumericTextBox<T>>(15);
                builder.AddAttribute(16, "Id", "fromNumber");
                builder.AddAttribute(17, "Value", FromDescriptor);
                // Typing writes straight into the first condition's Value in the descriptor.
                builder.AddAttribute(18, "ValueChanged", EventCallback.Factory.Create<T>(this, value => FromDescriptor = value));
                builder.AddAttribute(19, "ValueExpression", (Expression<Func<T>>)(() => FromDescriptor));
                builder.CloseComponent();
                builder.OpenElement(20, "span");
                builder.AddAttribute(21, "style", "margin-left: 10px; margin-top: 12px;");
                builder.AddContent(22, " ");
                builder.AddContent(23, FileSizeDescription);
                builder.CloseElement();
                builder.CloseElement();

                // Chooses whether the two conditions are combined with And or Or;
                // GetFilterForRange starts it at And.
                builder.OpenComponent<TelerikDropDownList<FilterLogicalOperatorDescriptor, FilterCompositionLogicalOperator>>(24);
                builder.AddAttribute(25, "Data", FilterLogicalOperators);
                builder.AddAttribute(26, "TextField", "Text");
                builder.AddAttribute(27, "ValueField", "Operator");
                builder.AddAttribute(28, "Width", "75px");
                builder.AddAttribute(29, "Value", Descriptor.LogicalOperator);
                builder.AddAttribute(30, "ValueChanged", EventCallback.Factory.Create<FilterCompositionLogicalOperator>(this, value => Descriptor.LogicalOperator = value));
                builder.AddAttribute(31, "ValueExpression", (Expression<Func<FilterCompositionLogicalOperator>>)(() => Descriptor.LogicalOperator));
                builder.AddAttribute(32, "ChildContent", popupSettings);
                builder.CloseComponent();

                // Same wiring as the first operator dropdown, but for the condition at index 1.
                builder.OpenComponent<TelerikDropDownList<FilterOperatorDescriptor, FilterOperator>>(33);
                builder.AddAttribute(34, "Data", FilterOperators);
                builder.AddAttribute(35, "TextField", "Text");
                builder.AddAttribute(36, "ValueField", "Operator");
                builder.AddAttribute(37, "Width", "260px");
                builder.AddAttribute(38, "Value", ToFilterOperator);
                builder.AddAttribute(39, "ValueChanged", EventCallback.Factory.Create<FilterOperator>(this, value =>
                {
                    ToFilterOperator = value;
                    (Descriptor.FilterDescriptors[1] as FilterDescriptor).Operator = value;
                }));
                builder.AddAttribute(40, "ValueExpression", (Expression<Func<FilterOperator>>)(() => ToFilterOperator));
                builder.AddAttribute(41, "ChildContent", popupSettings);
                builder.CloseComponent();

                builder.OpenComponent<TelerikTooltip>(42);
                builder.AddAttribute(43, "TargetSelector", "#toNumberDiv");
                builder.CloseComponent();

                builder.OpenElement(44, "div");
                builder.AddAttribute(45, "id", "toNumberDiv");
                builder.AddAttribute(46, "style", "display: inline-flex;");
                builder.OpenComponent<TelerikNumericTextBox<T>>(47);
                builder.AddAttribute(48, "Id", "toNumber");
                builder.AddAttribute(49, "Value", ToDescriptor);
                builder.AddAttribute(50, "ValueChanged", EventCallback.Factory.Create<T>(this, value => ToDescriptor = value));
                builder.AddAttribute(51, "ValueExpression", (Expression<Func<T>>)(() => ToDescriptor));
                builder.CloseComponent();
                builder.OpenElement(52, "span");
                builder.AddAttribute(53, "style", "margin-left: 10px; margin-top: 12px;");
                builder.AddContent(54, " ");
                builder.AddContent(55, FileSizeDescription);
                builder.CloseElement();
                builder.CloseElement();

                builder.CloseElement();
            };
        }

        /// <summary>
        /// Normalizes the outer filter so that index 0 is an inner composite of exactly two
        /// conditions on Field.
        /// </summary>
        private void ExtendFilterDescriptor()
        {
            if (FilterDescriptor.FilterDescriptors.Count > 0 &&
                FilterDescriptor.FilterDescriptors[0] is CompositeFilterDescriptor)
            {
                // Built before the replacement, so FromDescriptor and ToDescriptor still read the
                // old inner composite's values; operators come from the component properties.
                var fromFilter = new FilterDescriptor(Field, FromFilterOperator, FromDescriptor);

                var toFilter = new FilterDescriptor(Field, ToFilterOperator, ToDescriptor);

                FilterDescriptorCollection newFilters = new FilterDescriptorCollection
                    {
                        fromFilter,
                        toFilter
                    };

                // Replaces the inner composite in place, keeping its current logical operator.
                FilterDescriptor.FilterDescriptors[0] = new CompositeFilterDescriptor
                {
                    FilterDescriptors = newFilters,
                    LogicalOperator = Descriptor.LogicalOperator
                };

                FilterDescriptor.FilterDescriptors[0] = new CompositeFilterDescriptor
                {
                    FilterDescriptors = newFilters,
                    LogicalOperator = Descriptor.LogicalOperator
                };
            }
            else
            {
                // Reached when the outer filter is empty or its first entry is not a composite;
                // any existing top-level filters are discarded.
                FilterDescriptor.FilterDescriptors.Clear();
                // One empty range composite is added; the filter properties read it at index 0.
                FilterDescriptor.FilterDescriptors.Add(GetFilterForRange(null, null));
            }
        }

        /// <summary>
        /// Builds "Field &gt;= start And Field &lt;= end" and resets both operator properties to
        /// match, so the dropdowns show those operators. For example, (null, null) gives an open
        /// range for the user to fill in.
        /// </summary>
        private CompositeFilterDescriptor GetFilterForRange(long? start, long? end)
        {
            var fromFilter = new FilterDescriptor(Field, FilterOperator.IsGreaterThanOrEqualTo, start);

            var toFilter = new FilterDescriptor(Field, FilterOperator.IsLessThanOrEqualTo, end);

            FilterDescriptorCollection newFilters = new FilterDescriptorCollection
            {
                fromFilter,
                toFilter
            };

            FromFilterOperator = FilterOperator.IsGreaterThanOrEqualTo;
            ToFilterOperator = FilterOperator.IsLessThanOrEqualTo;

            return new CompositeFilterDescriptor
            {
                FilterDescriptors = newFilters,
                LogicalOperator = FilterCompositionLogicalOperator.And
            };
        }

        /// <summary>
        /// Eight comparison and null-check operators offered in both condition dropdowns; Text is
        /// the shown label and Operator the bound value.
        /// </summary>
        private static List<FilterOperatorDescriptor> GetFilterOperators()
        {
            return new List<FilterOperatorDescriptor>
        {
            new FilterOperatorDescriptor
            {
                Text = "Is less than", Operator = FilterOperator.IsLessThan
            },
            new FilterOperatorDescriptor
            {
                Text = "Is less than or equal to", Operator = FilterOperator.IsLessThanOrEqualTo
            },
            new FilterOperatorDescriptor
            {
                Text = "Is equal to", Operator = FilterOperator.IsEqualTo
            },
            new FilterOperatorDescriptor
            {
                Text = "Is not equal to", Operator = FilterOperator.IsNotEqualTo
            },
            new FilterOperatorDescriptor
            {
                Text = "Is greater than or equal to", Operator = FilterOperator.IsGreaterThanOrEqualTo
            },
            new FilterOperatorDescriptor
            {
                Text = "Is greater than", Operator = FilterOperator.IsGreaterThan
            },
            new FilterOperatorDescriptor
            {
                Text = "Is null", Operator = FilterOperator.IsNull
            },
            new FilterOperatorDescriptor
            {
                Text = "Is not null", Operator = FilterOperator.IsNotNull
            }
        };
        }
    }
}
