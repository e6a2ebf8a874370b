-- The host accounting system's two menu-tree tables that MenuForm writes, in plainest form; the
-- SQL Server stand-in creates every company database it keeps from this file.
CREATE TABLE _btblSystemTree (idSystemTree INTEGER PRIMARY KEY, iOrder INTEGER, cPackage TEXT,
    cDescription TEXT, iType INTEGER, cObject TEXT, cCommand TEXT, bAlwaysLoad INTEGER, cToolbar TEXT,
    cMenu TEXT, cMenuName TEXT, bMenuSub INTEGER, bHideNoChild INTEGER, bAllowDesign INTEGER,
    bAdminOnly INTEGER, bSysNode INTEGER, iModuleLo INTEGER, iModuleHi INTEGER,
    iForceModulesLo INTEGER, iForceModulesHi INTEGER);
CREATE TABLE _btblAgentSystemTree (idAgentSystemTree INTEGER PRIMARY KEY, iAgentID INTEGER,
    cAgentType TEXT, iSystemTreeID INTEGER, iParentAgentSystemTreeID INTEGER, iOrder INTEGER,
    cDescription TEXT, cToolbar TEXT, cMenu TEXT, cMenuName TEXT, bMenuSub INTEGER);
