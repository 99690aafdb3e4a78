/*
 * Defines a grid column for date/time fields. Its cells show each value converted to the user's
 * time zone and formatted with the user's culture. Its filter menu offers a From/To date range
 * joined by an operator the user picks. Both templates are assigned in the constructor and
 * re-cascade the culture and time zone to their content. When the filter menu renders, it stores
 * the grid's filter context, and ExtendFilterDescriptor then makes the context's first entry a
 * nested range composite. The private descriptor properties read and write that composite's
 * bounds, so they only work after that step.
 */
using ManagementServer.Web.Razor.Helpers;
using ManagementServer.Web.Razor.Models.DataSource.Filter;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq.Expressions;
using Telerik.Blazor.Components;
using Telerik.DataSource;

namespace ManagementServer.Web.Razor.Components
{
    // The current telerik library does not
    // support NullableDateTimePicker for 
    // grid filters, so a custom grid column
    // has to be written using telerik's datepicker
    public class DateTimeGridColumn : GridColumn
    {
        /// <summary>
        /// Comes from an ancestor cascade; when it is null the cells render no text.
        /// </summary>
        [CascadingParameter]
        public CultureInfo UserCultureInfo { get; set; }

        /// <summary>
        /// When this is null the cell template skips conversion and renders no date text.
        /// </summary>
        [CascadingParameter]
        public TimeZoneInfo UserTimeZoneInfo { get; set; }

        /// <summary>
        /// Set from the filter menu context each time the filter menu renders. The descriptor
        /// properties below dereference it, so they fail until the menu has rendered once.
        /// </summary>
        private FilterMenuTemplateContext FilterMenuTemplateContext { get; set; }

        private CompositeFilterDescriptor CompositeFilterDescriptor { get => FilterMenuTemplateContext.FilterDescriptor; }

        /// <summary>
        /// This is the nested range composite built by ExtendFilterDescriptor. The cast yields null
        /// if the first entry is still a plain FilterDescriptor, so ExtendFilterDescriptor must run
        /// before any access.
        /// </summary>
        private CompositeFilterDescriptor Descriptor { get => CompositeFilterDescriptor.FilterDescriptors[0] as CompositeFilterDescriptor; }

        /// <summary>
        /// Upper bound: the second child of the range composite, built with IsLessThanOrEqualTo. It
        /// reads null when the stored value is not a DateTime.
        /// </summary>
        private DateTime? BeforeRangeDescriptor { get => (Descriptor.FilterDescriptors[1] as FilterDescriptor).Value as DateTime?; set => (Descriptor.FilterDescriptors[1] as FilterDescriptor).Value = value; }

        /// <summary>
        /// Lower bound: the first child, built with IsGreaterThanOrEqualTo. Setting it writes the
        /// Value of that descriptor object directly.
        /// </summary>
        private DateTime? AfterRangeDescriptor { get => (Descriptor.FilterDescriptors[0] as FilterDescriptor).Value as DateTime?; set => (Descriptor.FilterDescriptors[0] as FilterDescriptor).Value = value; }

        /// <summary>
        /// Items for the operator dropdown. Each item must expose Text and Operator properties,
        /// which the dropdown uses as its text and value fields.
        /// </summary>
        private List<FilterLogicalOperatorDescriptor> FilterLogicalOperators { get; set; } = FilterLogicOperators.GetFilterLogicalOperators();

        public DateTimeGridColumn()
        {
            Template = context => __builder2 =>
            {
                __builder2.OpenComponent<CascadingValue<CultureInfo>>(0);
                __builder2.AddAttribute(1, "Value", UserCultureInfo);
                __builder2.AddAttribute(2, "ChildContent", (RenderFragment)(__builder3 =>
                {
                    __builder3.AddMarkupContent(3, "\r\n                ");
                    __builder3.OpenComponent<CascadingValue<TimeZoneInfo>>(4);
                    __builder3.AddAttribute(5, "Value", UserTimeZoneInfo);
                    __builder3.AddAttribute(6, "ChildContent", (RenderFragment)(__builder4 =>
                    {
                        __builder4.AddMarkupContent(7, "\r\n");
                        // Field must name a public instance property of the row type; otherwise
                        // GetProperty returns null and GetValue throws. A property whose value is
                        // not a DateTime yields null here and leaves the cell empty.
                        var property = context.GetType().GetProperty(Field);
                        var valueAsDateTime = property.GetValue(context) as DateTime?;
                        if (valueAsDateTime != null && UserTimeZoneInfo != null)
                        {
                            // ConvertTime picks the source zone from the value's Kind. A Utc value
                            // is shifted by the user zone's offset, while a Local or Unspecified
                            // value is first treated as server-local time.
                            var localDateTime = TimeZoneInfo.ConvertTime(valueAsDateTime.Value, UserTimeZoneInfo);
                            if (UserCultureInfo?.DateTimeFormat != null)
                            {
                                // The "g" format joins the culture's short date and short time
                                // patterns, so seconds are dropped. For example, with en-US a
                                // value of 2021-03-04 14:05 renders as 3/4/2021 2:05 PM.
                                __builder4.AddContent(8, localDateTime.ToString("g", UserCultureInfo.DateTimeFormat));
                                __builder4.AddContent(9, "                ");
                            }
                        }
                    }));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(10, "\r\n            ");
                }));
                __builder2.CloseComponent();
            };

            FilterMenuTemplate = context => __builder2 =>
            {
                __builder2.OpenComponent<CascadingValue<CultureInfo>>(11);
                __builder2.AddAttribute(12, "Value", UserCultureInfo);
                __builder2.AddAttribute(13, "ChildContent", (RenderFragment)(__builder3 =>
                {
                    __builder3.AddMarkupContent(14, "\r\n                ");
                    __builder3.OpenComponent<CascadingValue<TimeZoneInfo>>(15);
                    __builder3.AddAttribute(16, "Value", UserTimeZoneInfo);
                    __builder3.AddAttribute(17, "ChildContent", (RenderFragment)(__builder4 =>
                    {
                        __builder4.AddMarkupContent(18, "\r\n");
                        // Order matters here: the context must be stored before
                        // ExtendFilterDescriptor and the pickers below read the descriptor
                        // properties.
                        FilterMenuTemplateContext = context;
                        // Reshapes the descriptor on the first render only; later renders leave it
                        // alone, so bounds already entered are kept.
                        ExtendFilterDescriptor();
                        __builder4.AddContent(19, "                    ");

                        __builder4.AddMarkupContent(20, "<label class=\"filter-label\" for=\"afterDate\">From:</label>\r\n                    ");
                        __builder4.OpenComponent<NullableDateTimePicker>(21);
                        __builder4.AddAttribute(22, "Id", "afterDate");
                        // The From picker edits the inclusive lower bound. A change is written
                        // straight into the descriptor, not into a field of this component.
                        __builder4.AddAttribute(23, "Value", AfterRangeDescriptor);
                        __builder4.AddAttribute(24, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, value => { AfterRangeDescriptor = value; }));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(25, "\r\n\r\n                    ");

                        __builder4.OpenComponent<TelerikDropDownList<FilterLogicalOperatorDescriptor, FilterCompositionLogicalOperator>>(26);
                        __builder4.AddAttribute(27, "Width", "75px");
                        __builder4.AddAttribute(28, "TextField", "Text");
                        __builder4.AddAttribute(29, "ValueField", "Operator");
                        __builder4.AddAttribute(30, "Data", FilterLogicalOperators);
                        // This operator combines the two bounds. With From 1 March, To 31 March
                        // and And, only March rows match; with Or, rows meeting either bound
                        // match.
                        __builder4.AddAttribute(31, "Value", Descriptor.LogicalOperator);
                        __builder4.AddAttribute(32, "ValueChanged", EventCallback.Factory.Create<FilterCompositionLogicalOperator>(this, value => { Descriptor.LogicalOperator = value; }));
                        __builder4.AddAttribute(33, "ValueExpression", (Expression<Func<FilterCompositionLogicalOperator>>)(() => Descriptor.LogicalOperator));
                        __builder4.AddAttribute(34, "DropDownListSettings", (RenderFragment)(__builder5 =>
                        {
                            __builder5.AddMarkupContent(35, "\r\n                            ");
                            __builder5.OpenComponent<DropDownListPopupSettings>(36);
                            __builder5.AddAttribute(37, "Height", "Auto");
                            __builder5.CloseComponent();
                            __builder5.AddMarkupContent(38, "\r\n                        ");
                        }));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(39, "\r\n\r\n                    ");

                        __builder4.AddMarkupContent(40, "<label class=\"filter-label\" for=\"beforeDate\">To:</label>\r\n                    ");
                        __builder4.OpenComponent<NullableDateTimePicker>(41);
                        __builder4.AddAttribute(42, "Id", "beforeDate");
                        // The To picker edits the inclusive upper bound.
                        __builder4.AddAttribute(43, "Value", BeforeRangeDescriptor);
                        __builder4.AddAttribute(44, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, value => { BeforeRangeDescriptor = value; }));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(45, "\r\n                ");
                    }));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(46, "\r\n            ");
                }));
                __builder2.CloseComponent();
            };
        }

        /// <summary>
        /// Left empty, so the base class's own render logic does not run for this column. Output
        /// comes only from the templates set in the constructor.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
        }

        private void ExtendFilterDescriptor()
        {
            // If the first entry is already a composite, the descriptor was reshaped before.
            // Returning here keeps the user's bounds from being reset.
            if (CompositeFilterDescriptor.FilterDescriptors.Count > 0 && CompositeFilterDescriptor.FilterDescriptors[0] is CompositeFilterDescriptor) { return; }

            // Otherwise any simple descriptors are discarded and replaced with fresh range
            // composites whose bounds start as null.
            CompositeFilterDescriptor.FilterDescriptors.Clear();
            CompositeFilterDescriptor.FilterDescriptors.Add(GetCompositeFilterForDateRange());
            CompositeFilterDescriptor.FilterDescriptors.Add(GetCompositeFilterForDateRange());
        }

        /// <summary>
        /// Builds an And composite of Field &gt;= start and Field &lt;= end, with both bounds
        /// defaulting to null. For example, start 1 March and end 31 March gives Field &gt;= 1
        /// March And Field &lt;= 31 March.
        /// </summary>
        private CompositeFilterDescriptor GetCompositeFilterForDateRange(DateTime? start = null, DateTime? end = null)
        {
            var fromDescriptor = new FilterDescriptor(Field, FilterOperator.IsGreaterThanOrEqualTo, start);
            var toDescriptor = new FilterDescriptor(Field, FilterOperator.IsLessThanOrEqualTo, end);

            var d = new FilterDescriptorCollection {
                    fromDescriptor,
                    toDescriptor
                };

            return new CompositeFilterDescriptor { FilterDescriptors = d, LogicalOperator = FilterCompositionLogicalOperator.And };
        }
    }
}
