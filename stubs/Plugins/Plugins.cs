// Stand-ins for the game's plug-ins live in the folders beside this file; see README.md, "Stand-ins".
