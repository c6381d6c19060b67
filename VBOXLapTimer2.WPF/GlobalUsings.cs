global using System.IO;
global using System.Windows;
global using System.Windows.Controls;
global using CommunityToolkit.Mvvm.ComponentModel;
global using CommunityToolkit.Mvvm.DependencyInjection;
global using CommunityToolkit.Mvvm.Input;
global using CommunityToolkit.Mvvm.Messaging;
global using VBOXLapTimer2.MediatorService;
