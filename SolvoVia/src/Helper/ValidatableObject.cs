using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace SolvoVia.Helper
{
    /// <summary>
    /// A form value with its check. Validate runs the rule on Value; the rule returns the error
    /// text, or null when the value is good. IsValid stays true until the first Validate.
    /// </summary>
    public class ValidatableObject<T> : INotifyPropertyChanged
    {
        private readonly Func<T, string> rule;
        private T _Value;
        private bool _IsValid = true;
        private List<string> _Errors = new List<string>();

        public ValidatableObject(Func<T, string> rule)
        {
            this.rule = rule;
        }

        public T Value
        {
            get => _Value;
            set { _Value = value; OnPropertyChanged(); }
        }

        public bool IsValid
        {
            get => _IsValid;
            private set { _IsValid = value; OnPropertyChanged(); }
        }

        public List<string> Errors
        {
            get => _Errors;
            private set { _Errors = value; OnPropertyChanged(); }
        }

        public bool Validate()
        {
            string error = rule(Value);
            Errors = error == null ? new List<string>() : new List<string> { error };
            IsValid = error == null;
            return IsValid;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
