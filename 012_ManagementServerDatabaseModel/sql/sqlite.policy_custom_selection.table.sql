CREATE TABLE [policy_custom_selection] (
    [PolicyId] integer NOT NULL,
    [CustomSelectionId] integer NOT NULL,
    PRIMARY KEY ([PolicyId], [CustomSelectionId]),
    FOREIGN KEY ([CustomSelectionId]) REFERENCES [custom_selection] ([CustomSelectionId]) ON DELETE CASCADE,
    FOREIGN KEY ([PolicyId]) REFERENCES [policy] ([PolicyId]) ON DELETE CASCADE
);
