CREATE TABLE [view_states] (
    [ViewStateId] integer PRIMARY KEY AUTOINCREMENT,
    [UserId] integer NOT NULL,
    [Page] nvarchar(64) NOT NULL,
    [Component] nvarchar(64) NOT NULL,
    [PageSize] int,
    UNIQUE ([UserId], [Page], [Component]),
    FOREIGN KEY ([UserId]) REFERENCES [users] ([UserId]) ON DELETE CASCADE,
    CONSTRAINT [CHK_view_states_Page] CHECK ((Page = 'AgentsAndGroups')),
    CONSTRAINT [CHK_view_states_Component] CHECK ((Component = 'TreeList'))
);
