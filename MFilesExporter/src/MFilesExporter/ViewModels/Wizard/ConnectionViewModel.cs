/*
 * Holds the connection form of the wizard: server, credentials, domain, authentication mode, and
 * connection mode with its port, each raising PropertyChanged when it changes. The constructor
 * fills the two choice lists from their enums, presets the server, and attaches a handler that
 * keeps Port in step with ConnectionMode. When the form is done, GetConnectionDetails copies the
 * current values into a new ConnectionDetails object for the caller.
 */
using System;
using MFilesApi.Models;
using MFilesExporter.ViewModels;

namespace MFilesExporter.ViewModels.Wizard
{
    internal class ConnectionViewModel : ViewModelBase, IConnectionViewModel
    {
        public ConnectionViewModel()
        {
            // Enum.GetValues returns every declared member of each enum, so the lists offered for
            // selection follow the enums without being written out by hand.
            AllAuthenticationModes = (AuthenticationMode[])Enum.GetValues(typeof(AuthenticationMode));
            AllConnectionModes = (ConnectionMode[])Enum.GetValues(typeof(ConnectionMode));

            // Server is the only string given a starting value; Username, Password and Domain stay
            // null until set.
            this.Server = "localhost";

            // The handler is attached before Port is first set. That assignment raises
            // PropertyChanged for Port, which the handler ignores, so no loop follows.
            this.PropertyChanged += HandleConnectionMode;

            // Nothing has set ConnectionMode yet, so it holds the enum's default value and Port
            // starts at that mode's default port. This is done directly because the handler reacts
            // only to later changes of ConnectionMode.
            this.Port = this.ConnectionMode.GetDefaultPort();
        }

        /// <summary>
        /// Runs on every property change of this object but acts only for ConnectionMode. It
        /// replaces Port with the new mode's default port, so a port typed by the user is
        /// overwritten whenever the mode is switched.
        /// </summary>
        private void HandleConnectionMode(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ConnectionMode))
            {
                this.Port = this.ConnectionMode.GetDefaultPort();
            }
        }

        private string _Server;
        /// <summary>
        /// As with every property here, the setter stores and notifies only when the new value
        /// differs, so assigning the current value again raises no PropertyChanged.
        /// </summary>
        public string Server
        {
            get
            {
                return _Server;
            }
            set
            {
                if (_Server != value)
                {
                    _Server = value;
                    OnPropertyChanged(nameof(Server));
                }
            }
        }

        private string _Username;
        public string Username
        {
            get
            {
                return _Username;
            }
            set
            {
                if (_Username != value)
                {
                    _Username = value;
                    OnPropertyChanged(nameof(Username));
                }
            }
        }

        private string _Password;
        public string Password
        {
            get
            {
                return _Password;
            }
            set
            {
                if (_Password != value)
                {
                    _Password = value;
                    OnPropertyChanged(nameof(Password));
                }
            }
        }

        private string _Domain;
        public string Domain
        {
            get
            {
                return _Domain;
            }
            set
            {
                if (_Domain != value)
                {
                    _Domain = value;
                    OnPropertyChanged(nameof(Domain));
                }
            }
        }

        private AuthenticationMode _AuthenticationMode;
        public AuthenticationMode AuthenticationMode
        {
            get
            {
                return _AuthenticationMode;
            }
            set
            {
                if (_AuthenticationMode != value)
                {
                    _AuthenticationMode = value;
                    OnPropertyChanged(nameof(AuthenticationMode));
                }
            }
        }
        private AuthenticationMode[] _AllAuthenticationModes;
        /// <summary>
        /// The != test compares array references. Changing elements of the existing array raises no
        /// notification; only assigning a new array does.
        /// </summary>
        public AuthenticationMode[] AllAuthenticationModes
        {
            get
            {
                return _AllAuthenticationModes;
            }
            set
            {
                if (_AllAuthenticationModes != value)
                {
                    _AllAuthenticationModes = value;
                    OnPropertyChanged(nameof(AllAuthenticationModes));
                }
            }
        }


        private ConnectionMode _ConnectionMode;
        /// <summary>
        /// A real change here triggers HandleConnectionMode, which resets Port. Assigning the mode
        /// it already has leaves Port alone.
        /// </summary>
        public ConnectionMode ConnectionMode
        {
            get
            {
                return _ConnectionMode;
            }
            set
            {
                if (_ConnectionMode != value)
                {
                    _ConnectionMode = value;
                    OnPropertyChanged(nameof(ConnectionMode));
                }
            }
        }
        private int _Port;
        public int Port
        {
            get
            {
                return _Port;
            }
            set
            {
                if (_Port != value)
                {
                    _Port = value;
                    OnPropertyChanged(nameof(Port));
                }
            }
        }
        private ConnectionMode[] _AllConnectionModes;
        public ConnectionMode[] AllConnectionModes
        {
            get
            {
                return _AllConnectionModes;
            }
            set
            {
                if (_AllConnectionModes != value)
                {
                    _AllConnectionModes = value;
                    OnPropertyChanged(nameof(AllConnectionModes));
                }
            }
        }

        /// <summary>
        /// Builds a new ConnectionDetails from the property values at the moment of the call.
        /// Strings that were never set, such as Username or Domain, go in as null.
        /// </summary>
        public ConnectionDetails GetConnectionDetails()
        {
            return new ConnectionDetails()
            {
                AuthenticationMode = this.AuthenticationMode,
                ConnectionMode = this.ConnectionMode,
                Port = this.Port,
                Password = this.Password,
                Server = this.Server,
                Username = this.Username,
                Domain = this.Domain,
            };
        }
    }
}
