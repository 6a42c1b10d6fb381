create table ContainerInfo (ID guid, Name varchar(50), Type int, InnerX real, InnerY real, InnerZ real, OutX real, OutY real, OutZ real);
create table GoodsInfo (ID guid, Name varchar(50), Description memo, Length real, Width real, Height real);
create table PackedBlock (TaskRef guid, ContainerRef guid, BlockIndex int, PackedTime date);
create table Users (UserName varchar(50), Password varchar(50), IsAdmin bit);
