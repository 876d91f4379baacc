// The DataService files name the core library's types as DataStructure.X.
global using DataStructure = RENSATO.SSM.Libraries.DataStructure;
global using Channels = RENSATO.SSM.Libraries.DataStructure.Channels;
