namespace ManagementServer.Controls
{
    /// <summary>
    /// Specifies the states a System.Windows.Controls.CheckBox can display.
    /// </summary>
    public enum CheckedStates
    {
        /// <summary>
        /// The control displays its Checked state.
        /// </summary>
        Checked,

        /// <summary>
        /// The control displays its Unchecked state.
        /// </summary>
        Unchecked,

        /// <summary>
        /// The control displays its Indeterminate state.
        /// </summary>
        Indeterminate,

        /// <summary>
        /// The control displays its IndeterminateChecked state.
        /// </summary>
        IndeterminateChecked
    }
}
