namespace PrilaDex.Payroll.Common.ViewLayer.ImportExcel.Controls
{
  using System;
  using System.Windows;
  using System.Windows.Controls;
  using PrilaDex.Common.Styles.Generic.Controls;
  using PrilaDex.Payroll.Common.Interfaces.ImportExcel;
  using Unity;

  /// <summary>
  /// Interaction logic for EditCreateProfileUCP.xaml
  /// </summary>
  public partial class EditCreateProfileUCP
  {
    /// <summary>
    /// The container
    /// </summary>
    protected IUnityContainer container;

    protected IProfile Profile;

    /// <summary>Occurs when [closed].</summary>
    public event EventHandler Closed;

    /// <summary>Initializes a new instance of the <see cref="EditCreateProfileUCP"/> class.</summary>
    /// <param name="container">The container.</param>
    /// <param name="profile">The profile.</param>
    public EditCreateProfileUCP(IUnityContainer container, IProfile profile)
    {
      // The container and profile must be set before InitializeComponent, so that XAML-triggered
      // code sees them.
      this.container = container;

      this.Profile = profile;

      this.InitializeComponent();

      // Initialisation that depends on the loaded visual tree runs in the Loaded handler.
      this.Loaded += this.EditCreateProfileUCP_Loaded;
    }
  }
}
