namespace PrilaDex.Payroll.Common.ViewLayer.ImportExcel.Controls
{
  using System;
  using System.Windows;
  using System.Windows.Controls;
  using PrilaDex.Common.Styles.Generic.Controls;
  using PrilaDex.Payroll.Common.Interfaces.ImportExcel;
  using Unity;

  /// <summary>
  /// Interaction logic for EditCreateProfileTransactions.xaml
  /// </summary>
  public partial class EditCreateProfileTransactions
  {
    /// <summary>
    /// The container
    /// </summary>
    protected IUnityContainer container;

    protected IProfile Profile;

    /// <summary>Occurs when [closed].</summary>
    public event EventHandler Closed;

    /// <summary>Initializes a new instance of the <see cref="EditCreateProfileTransactions"/> class.</summary>
    /// <param name="container">The container.</param>
    /// <param name="profile">The profile.</param>
    public EditCreateProfileTransactions(IUnityContainer container, IProfile profile)
    {
      // The container and profile are stored before InitializeComponent. Anything that runs during
      // XAML load can then read them.
      this.container = container;

      this.Profile = profile;

      this.InitializeComponent();

      // Work that needs the visual tree is deferred to the Loaded handler.
      this.Loaded += this.EditCreateProfileTransactions_Loaded;
    }
  }
}
