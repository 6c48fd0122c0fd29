-- The jobs table of pubs; SQLite's rowid stands for pubs' job_id.
create table jobs (
    job_desc varchar(50),
    min_lvl tinyint,
    max_lvl tinyint
);
