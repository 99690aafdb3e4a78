// Stands in for Blazored.FluentValidation's FluentValidationValidator component and EditContext.AddFluentValidation: on EditContext.Validate() the whole
// model is validated; on a field change the model is validated and that field's messages are replaced. Error property
// paths ("Destination.Path", "Items[0].Name") are resolved to the object that holds the property.
using System;
using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using FluentValidation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace Blazored.FluentValidation
{
    public class FluentValidationValidator : ComponentBase, IDisposable
    {
        private EditContext subscribed;
        private ValidationMessageStore messages;

        [Inject] public IServiceProvider ServiceProvider { get; set; }
        [CascadingParameter] public EditContext CurrentEditContext { get; set; }
        [Parameter] public IValidator Validator { get; set; }
        [Parameter] public bool DisableAssemblyScanning { get; set; }

        /// <summary>Validates the whole model and tells whether it is valid.</summary>
        public async Task<bool> ValidateAsync()
        {
            await ValidateModelAsync();
            return !CurrentEditContext.GetValidationMessages().Any();
        }

        protected override void OnParametersSet()
        {
            if (CurrentEditContext == null)
            {
                throw new InvalidOperationException($"{nameof(FluentValidationValidator)} requires a cascading parameter of type {nameof(EditContext)}.");
            }

            Attach();
        }

        internal void Attach()
        {
            if (subscribed != CurrentEditContext)
            {
                Dispose();
                subscribed = CurrentEditContext;
                messages = new ValidationMessageStore(subscribed);
                subscribed.OnValidationRequested += ValidationRequested;
                subscribed.OnFieldChanged += FieldChanged;
            }
        }

        private async void ValidationRequested(object sender, ValidationRequestedEventArgs e)
        {
            await ValidateModelAsync();
        }

        private async void FieldChanged(object sender, FieldChangedEventArgs e)
        {
            // On a field change this stub runs the rules for the whole model and keeps only the
            // failures that map to the changed field, whereas Blazored.FluentValidation validates
            // only the changed property.
            var errors = await ErrorsAsync();
            if (errors == null)
            {
                return;
            }

            messages.Clear(e.FieldIdentifier);
            messages.Add(e.FieldIdentifier, errors.Where(x => ToFieldIdentifier(x.PropertyName).Equals(e.FieldIdentifier)).Select(x => x.ErrorMessage));
            subscribed.NotifyValidationStateChanged();
        }

        private async Task ValidateModelAsync()
        {
            var errors = await ErrorsAsync();
            if (errors == null)
            {
                return;
            }

            messages.Clear();
            foreach (var error in errors)
            {
                messages.Add(ToFieldIdentifier(error.PropertyName), error.ErrorMessage);
            }

            subscribed.NotifyValidationStateChanged();
        }

        private async Task<System.Collections.Generic.List<global::FluentValidation.Results.ValidationFailure>> ErrorsAsync()
        {
            var model = subscribed.Model;
            var validator = Validator ?? FindValidator(model.GetType());
            if (validator == null)
            {
                return null;
            }

            var result = await validator.ValidateAsync(new ValidationContext<object>(model));
            return result.Errors;
        }

        private IValidator FindValidator(Type modelType)
        {
            var interfaceType = typeof(IValidator<>).MakeGenericType(modelType);
            if (ServiceProvider.GetService(interfaceType) is IValidator fromServices)
            {
                return fromServices;
            }

            if (DisableAssemblyScanning)
            {
                return null;
            }

            var found = AssemblyScanner.FindValidatorsInAssemblies(AppDomain.CurrentDomain.GetAssemblies().Where(x => !x.IsDynamic))
                .FirstOrDefault(x => x.InterfaceType == interfaceType && x.ValidatorType.GetConstructor(Type.EmptyTypes) != null);
            return found == null ? null : (IValidator)Activator.CreateInstance(found.ValidatorType);
        }

        private FieldIdentifier ToFieldIdentifier(string propertyPath)
        {
            object owner = subscribed.Model;
            var parts = (propertyPath ?? string.Empty).Split('.');
            for (int i = 0; i < parts.Length - 1 && owner != null; i++)
            {
                owner = Step(owner, parts[i]);
            }

            var last = parts[parts.Length - 1];
            int bracket = last.IndexOf('[');
            if (bracket >= 0 && owner != null)
            {
                owner = Step(owner, last);
                return new FieldIdentifier(owner ?? subscribed.Model, string.Empty);
            }

            return new FieldIdentifier(owner ?? subscribed.Model, last);
        }

        /// <summary>"Items[2]" reads the property Items, then its element 2; "Name" reads Name.</summary>
        private static object Step(object owner, string part)
        {
            int bracket = part.IndexOf('[');
            string name = bracket < 0 ? part : part.Substring(0, bracket);
            object value = owner.GetType().GetProperty(name)?.GetValue(owner);
            if (bracket >= 0 && value is IEnumerable items && int.TryParse(part.Substring(bracket + 1).TrimEnd(']'), out var index))
            {
                value = items.Cast<object>().ElementAtOrDefault(index);
            }

            return value;
        }

        public void Dispose()
        {
            if (subscribed != null)
            {
                subscribed.OnValidationRequested -= ValidationRequested;
                subscribed.OnFieldChanged -= FieldChanged;
                messages?.Clear();
            }
        }
    }

    public static class EditContextFluentValidationExtensions
    {
        /// <summary>Validates the edit context through the given validator component, as rendering it inside the form would.</summary>
        public static void AddFluentValidation(this EditContext editContext, IServiceProvider serviceProvider, bool disableAssemblyScanning, IValidator validator, FluentValidationValidator fluentValidationValidator)
        {
            fluentValidationValidator.ServiceProvider = serviceProvider;
            fluentValidationValidator.DisableAssemblyScanning = disableAssemblyScanning;
            fluentValidationValidator.Validator = validator;
            fluentValidationValidator.CurrentEditContext = editContext;
            fluentValidationValidator.Attach();
        }
    }
}
