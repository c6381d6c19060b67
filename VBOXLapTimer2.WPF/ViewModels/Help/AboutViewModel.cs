using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Racelogic.Core;
using Racelogic.WPF.Controls.CAN.Messages;
using System;
using System.Reflection;
using VBOXLapTimer2.WPF.MediatorService;

namespace VBOXLapTimer2.WPF.ViewModels.Help
{
    public class AboutViewModel : ObservableRecipient
    {
        private readonly Version? circuitDatabaseVersion;
        private readonly IWpfMediatorService service;

        public AboutViewModel(IWpfMediatorService service, Version? circuitDatabaseVersion = null)
        {
            Assembly assembly = Assembly.GetEntryAssembly()!;
            string? assemblyVersion = AssemblyInformation.Version(assembly);
            string? assemblyCopyright = AssemblyInformation.Copyright(assembly);
            var response = QueryVehicleDbVersionMessage.Create();
            // response.Response is read straight after Send returns, so a recipient must have
            // answered during the send.
            WeakReferenceMessenger.Default.Send(response);
            // The version is printed before the manufacturer.
            string? vehicleDbVersion = $"{response.Response.Version}.{response.Response.Manufacturer}";

            VehicleDatabaseVersion = "Vehicle database version " + vehicleDbVersion;
            SoftwareVersion = "VBOX Lap Timer Setup v" + assemblyVersion;
            CopyrightNotice = assemblyCopyright;

            this.service = service;
            this.circuitDatabaseVersion = circuitDatabaseVersion;
        }

        public string? SoftwareVersion { get; }

        public string? VehicleDatabaseVersion { get; }

        /// <summary>
        /// For a version of 1.2 this reads "Circuit database V1.2"; a null version gives "Circuit
        /// database Unknown".
        /// </summary>
        public string CircuitDatabaseVersion => "Circuit database " + (this.circuitDatabaseVersion != null ? $"V{this.circuitDatabaseVersion}" : "Unknown");

        public string? CopyrightNotice { get; }
    }
}
