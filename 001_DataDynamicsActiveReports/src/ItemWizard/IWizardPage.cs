namespace DataDynamics.ActiveReports.ItemWizard
{
    /// <summary>
    /// The interface your wizard pages must implement. This interface requires that you implement these methods:
    /// (1) PerformWork1 - use this method to perform work that is reversible.
    /// (2) PerformWork2 - use this method to perform work that is not reversible.
    /// (3) BeforeNext - use this method to perform work just before the wizard hands off to the next panel.
    /// </summary>
    public interface IWizardPage
    {
        /// <summary>
        /// Work done here must be undoable, since the wizard may still be cancelled afterwards.
        /// </summary>
        void PerformWork1(WizardLibrary wizardLibrary);

        /// <summary>
        /// Work done here cannot be undone, such as adding files to the project.
        /// </summary>
        void PerformWork2(WizardLibrary wizardLibrary);

        /// <summary>
        /// Called just before the wizard moves on to the next panel.
        /// </summary>
        void BeforeNext(WizardLibrary wizardLibrary);

        string HeadingLabel
        {
            get;
        }

        string DescriptionLabel
        {
            get;
        }

        System.Drawing.Image Icon
        {
            get;
        }

        void ShowHelp();

        void Initialize(WizardLibrary wizardLibrary);
    }
}
