/*
 * Holds a fixed message and raises it as a ValidationException whenever ValidationError is
 * assigned while ShowErrorMessage is true.
 */
using System.ComponentModel.DataAnnotations;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace ManagementServer
{
    public class CustomValidation
    {
        private string message;

        public bool ShowErrorMessage { get; set; }

        public object ValidationError
        {
            // Reading always yields null; only the setter has an effect.
            get { return null; }
            set
            {
                // When false, the assigned value is discarded and nothing happens.
                if(ShowErrorMessage)
                    throw new ValidationException(message);
            }
        }

        public CustomValidation(string message)
        {
            this.message = message;
        }
    }
}
