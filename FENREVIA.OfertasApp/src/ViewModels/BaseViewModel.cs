/*
 * Base for the view models below: setters call SetValue, which stores the new value and raises
 * PropertyChanged only when it differs from the old one. Logout clears the saved login flag and
 * replaces the root page with the login page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using FENREVIA.OfertasAPP.Negocio.Helpers;
using FENREVIA.OfertasApp.Views;
using Xamarin.Forms;

namespace FENREVIA.OfertasApp.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;


        protected void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void SetValue<T>(ref T backingField, T value, [CallerMemberName]string propertyName = null)
        {
            // Default equality returns early on an unchanged value, so bindings see no change
            // event for it.
            if (EqualityComparer<T>.Default.Equals(backingField, value))
            {
                return;
            }

            backingField = value;
            OnPropertyChanged(propertyName);
        }

        public ICommand LogoutCommand => new Command(Logout);

        public void Logout()
        {
            Settings.IsLoggedIn = false;
            Application.Current.MainPage = new LoginPage();
        }
    }
}
