CREATE TABLE [group_policy_custom_selection] (
    [GroupId] integer NOT NULL,
    [PolicyId] integer NOT NULL,
    [CustomSelectionId] integer NOT NULL,
    PRIMARY KEY ([GroupId], [PolicyId]),
    FOREIGN KEY ([CustomSelectionId]) REFERENCES [custom_selection] ([CustomSelectionId]) ON DELETE CASCADE,
    FOREIGN KEY ([GroupId], [PolicyId]) REFERENCES [group_policies] ([GroupId], [PolicyId]) ON DELETE CASCADE
);
